/*
 * Passes damage signals to the damage panel while the HUD is listening. Plain damage shows an
 * amount, and zone damage shows an amount at a world position. Listen and Unlisten are guarded by
 * _listen, so repeated calls neither add nor remove handlers twice.
 */
using Acme.Gui.Interfaces;
using Survival.Signals;
using Survival.Views.Panels;
using UnityEngine;

namespace Survival.Windows.Panels
{
    public class HudDamageManager : IHud
    {
        private readonly UIHudDamagePanel _view;
        private readonly Damage _onDamage;
        private readonly DamageWithPosition _onZoneDamage;

        public HudDamageManager(UIHudDamagePanel view, Damage onDamage, DamageWithPosition onZoneDamage)
        {
            _view = view;
            _onDamage = onDamage;
            _onZoneDamage = onZoneDamage;
        }

        public string Uid
        {
            get { return "Damage"; }
        }

        public void Attach(Transform parent)
        {
            _view.Attach(parent);
        }

        public void Detach()
        {
            _view.Detach();
        }

        /// <summary>
        /// _listen is true only between Listen and Unlisten, and it prevents double subscription.
        /// </summary>
        private bool _listen;

        public void Listen()
        {
            if (_listen)
            {
                return;
            }

            _onDamage.Listen(OnDamage);
            _onZoneDamage.Listen(OnDamageZone);
            _listen = true;
        }

        public void Unlisten()
        {
            if (!_listen)
            {
                return;
            }

            _onDamage.Unlisten(OnDamage);
            _onZoneDamage.Unlisten(OnDamageZone);
            _listen = false;
        }

        /// <summary>
        /// The damage source is received but not used. Only the amount reaches the view.
        /// </summary>
        private void OnDamage(string source, int amount)
        {
            _view.OnDamage(amount);
        }

        private void OnDamageZone(string source, int amount, Vector3 position)
        {
            _view.OnDamageZone(amount, position);
        }
    }
}
