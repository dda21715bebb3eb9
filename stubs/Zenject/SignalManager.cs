// Stand-in for Zenject.SignalManager (Zenject 5 legacy signals): the installers bind it next to their
// signal declarations. Here each signal keeps its own handlers, so the manager is only a bindable type.
namespace Zenject
{
	public class SignalManager
	{
	}
}
