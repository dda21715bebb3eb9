/*
 * Groups the three dublon signals for injection. Subtract carries an amount with callbacks for
 * enough and not enough, DelayedSubtract carries an amount with a callback that receives a confirm
 * action, and Add carries an amount.
 */
using System;
using Zenject;

namespace Dublons.Signals
{
	public class DublonSignals
	{
		public readonly Subtract DublonSubtract;
		public readonly DelayedSubtract DublonDelayedSubtract;
		public readonly Add DublonAdd;

		public DublonSignals(Subtract dublonSubtract, DelayedSubtract dublonDelayedSubtract, Add dublonAdd)
		{
			DublonSubtract = dublonSubtract;
			DublonDelayedSubtract = dublonDelayedSubtract;
			DublonAdd = dublonAdd;
		}
	}

	public class Subtract : Signal<int, Action, Action, Subtract>
	{
	}

	public class DelayedSubtract : Signal<int, Action<Action>, Action, DelayedSubtract>
	{
	}

	public class Add : Signal<int, Add>
	{
	}
}
