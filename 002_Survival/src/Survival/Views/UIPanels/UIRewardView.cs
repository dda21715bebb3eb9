/*
 * Reward window showing a dublon counter, a box image and reward cells, with take and double
 * buttons whose callbacks the caller supplies through Listen.
 */
using System;
using Acme.Gui.Abstractions;
using Survival.Widgets;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Views.UIPanels {
    public class UIRewardView : AbstractWindowPrefab {
        [SerializeField] private UIDublonView _dublon;
        [SerializeField] private Image _box;

        [SerializeField] private UISimpleButton _take;
        [SerializeField] private UISimpleButton _double;

        [SerializeField] private UIIslandRewardCell[] _rewards;

        private void Start() {
            // The box starts below the view. Its y is minus half the main camera's pixel height
            // (integer division) minus 85, so a height of 1080 px gives -625. Without a main
            // camera, Camera.main is null and this throws.
            _box.transform.localPosition = new Vector3(0,-Camera.main.pixelHeight/2-85,0);
        }
        /// <summary>
        /// Listen also shows the dublon view, so the counter becomes visible when callbacks are
        /// wired.
        /// </summary>
        public void Listen(Action onTake, Action onDouble) {
            _dublon.Show();
            _take.Listen(onTake);
            _double.Listen(onDouble);
        }

        public override void Unlisten() {
            _take.Unlisten();
            _double.Unlisten();
        }

        public void SetDublon(int count) {
            _dublon.SetDublon(count);
        }

        
        /// <summary>
        /// index must lie within _rewards. The icon and amount are passed through as strings.
        /// </summary>
        public void SetReward(int index, string icon,string amount) {
            _rewards[index].Set(icon,amount);
        }
    }
}
