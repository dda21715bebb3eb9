/*
 * Applies items of the Food or Consumable kind by firing the Consume signal, then, when the item's
 * OnConsume data asks for it, takes one out of the inventory and puts one replacement in.
 * Consume(Cell) works on a given stack cell and also records a use statistic and sends thirst and
 * hunger status messages. Consume(Item) removes the item by uid through the container and sends no
 * statistics or messages. Both go through Apply, which rejects anything that is not consumable
 * before firing.
 */
using Acme.Analytics;
using Containers.Controllers;
using Containers.Models;
using Things.Enums;
using Things.Models;
using Statistics.Signals;
using Survival.Signals;

namespace Survival.Windows
{
    public class Consumator
    {
        private readonly StackContainer _container;
        private readonly AnalyticsManager _analitics;

        private readonly Consume _consume;
        private readonly StatisticsInc _statisticsInc;

        private readonly EventMessage _eventMessage;

        public Consumator(StackContainer container, AnalyticsManager analitics, Consume consume, StatisticsInc statisticsInc, EventMessage eventMessage)
        {
            _container = container;
            _analitics = analitics;

            _consume = consume;
            _statisticsInc = statisticsInc;

            _eventMessage = eventMessage;
        }

        public bool Consumable(Item item)
        {
            // A null item is never consumable.
            return item != null && (item.Kind == ThingClass.Food || item.Kind == ThingClass.Consumable);
        }

        public void Consume(Cell cell)
        {
            if (cell == null) return;

            var item = cell.Thing;
            if (item == null) return;
            // The signal fires before anything is removed, so listeners see the item while it is
            // still in the cell.
            if (Apply(item))
            {
                // When Remove is false the item's effect still fires but the stack is left as is,
                // and no statistic or message is sent.
                if (item.OnConsume.Remove)
                {
                    _statisticsInc.Fire($"item.use.{item.Uid.Uid}");
                    
                    // For example, a Thirst of 20 sends "ThirstUp. + 20" as a status message; zero
                    // or negative values send nothing.
                    if (item.OnConsume.Thirst > 0)
                        _eventMessage.Fire($"ThirstUp. + {item.OnConsume.Thirst}", EventMessageType.Status);
                    if(item.OnConsume.Hunger > 0)
                        _eventMessage.Fire($"HungerUp. + {item.OnConsume.Hunger}", EventMessageType.Status);
                    
                    if (!string.IsNullOrEmpty(item.OnConsume.Replacement))
                    {
                        // One unit leaves the cell and one unit of the replacement type goes into
                        // the container. For example, a stack of 3 becomes 2, and the replacement
                        // may land in another cell.
                        cell.Remove(1);
                        _container.Put(new ThingType(item.OnConsume.Replacement), 1);
                    }
                    else
                    {
                        cell.Remove(1);
                    }
                }
            }
        }

        public void Consume(Item item)
        {
            if (Apply(item))
            {
                if (item.OnConsume.Remove)
                {
                    // Here the removal goes through the container by uid rather than through a
                    // specific cell.
                    _container.Remove(item.Uid);

                    if (!string.IsNullOrEmpty(item.OnConsume.Replacement))
                    {
                        _container.Put(new ThingType(item.OnConsume.Replacement), 1);
                    }
                }
            }
        }

        private bool Apply(Item item)
        {
            // Non-consumable and null items stop here, so no signal fires and callers skip the
            // removal.
            if (!Consumable(item)) return false;
            _consume.Fire(item);

            return true;
        }
    }
}
