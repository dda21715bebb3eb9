/*
 * Serializable tutorial state that TutorialManager keeps under "Tutorial.Data".
 */
using System;

namespace Save.Models
{
    [Serializable]
    public class TutorialJson
    {
        public bool IsTutorialDone;
    }
}
