/*
 * Base class for weapon activities; it looks up weapon stats by uid and returns Clone() of the
 * stored model.
 */
using Other;
using Survival.Models;
using Survival.Weapon.Models;
using Zenject;

namespace Survival.Activities
{
    public class Weapon : AudioActivity
    {
        /// <summary>
        /// Filled by Zenject after the constructor runs, so GetWeapon cannot be called from a
        /// constructor.
        /// </summary>
        [Inject] private WeaponModels _weaponsDB;
        
        protected Weapon(ArmsData armsData, AudioPlayer audioPlayer) : base(armsData, audioPlayer)
        {
        }

        protected WeaponModel GetWeapon(string uid)
        {
            return _weaponsDB.Get(uid).Clone();
        }
    }
}
