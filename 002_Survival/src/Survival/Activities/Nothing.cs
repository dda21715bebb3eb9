/*
 * A fallback activity that is always actual, has the lowest priority here and only logs when it
 * acts; Check is always false.
 */
using UnityEngine;
using Survival.Windows;

namespace Survival.Activities
{
    public class Nothing : IActivity
    {
        public string Icon => "icon-empty";
        public int Priority => -999999;

        public bool IsActual(ScreenState state)
        {
            return true;
        }
        
        public void Act()
        {
            D.Log("Does nothing");
        }

        public bool Check()
        {
            return false;
        }
    }
}
