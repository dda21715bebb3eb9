/*
 * Declares a Zenject signal type whose firing carries one bool.
 */
using UnityEngine;

namespace Acme.Gui.Signals
{
	public class Pause : Zenject.Signal<bool, Pause>
	{
	}
}
