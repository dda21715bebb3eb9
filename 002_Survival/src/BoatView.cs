/*
 * A MonoBehaviour component with no members, adding no behaviour of its own.
 */
using UnityEngine;
using Acme.Gui.Signals;
using Object = UnityEngine.Object;

public class BoatView : MonoBehaviour
{

}
