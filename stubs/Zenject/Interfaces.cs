// Stand-in for Zenject's lifecycle and factory interfaces (Zenject 5 DI library): a context calls
// IInitializable.Initialize once after its installers ran and ITickable.Tick every frame, for every
// binding of that contract in its container; IFactory<T> is what FromFactory<TFactory> calls.
namespace Zenject
{
	public interface IInitializable
	{
		void Initialize();
	}

	public interface ITickable
	{
		void Tick();
	}

	public interface IFactory<TValue>
	{
		TValue Create();
	}
}
