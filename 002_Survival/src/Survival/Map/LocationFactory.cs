/*
 * Builds map locations by resolving ILocation from the Zenject container under the given uid as
 * its id, and records each one it builds.
 */
using System.Collections.Generic;
using Zenject;

namespace Survival.Map
{
    public class LocationFactory
    {
        private readonly DiContainer _container;
        private readonly List<ILocation> _locations = new List<ILocation>();
        
        [Inject]
        public LocationFactory(DiContainer container)
        {
            _container = container;
        }

        public List<ILocation> GetLocations()
        {
            // Returns the factory's own list, so later Create calls show up in it.
            return _locations;
        }

        public ILocation Create(string uid)
        {
            // The uid is used as the binding id, so a location must be bound under its uid for
            // this to resolve.
            var location = _container.ResolveId<ILocation>(uid);
            // Every call adds to the list, so creating the same uid twice records it twice.
            _locations.Add(location);
            return location;
        }
    }
}
