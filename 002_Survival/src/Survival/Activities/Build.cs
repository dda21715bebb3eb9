/*
 * Places buildings from hammer-type items. IsActual checks that the selected item is a buildable
 * hammer, casts the camera view onto a horizontal plane and shows a placement preview there. Press
 * records the item and starts the arm animation. Release either builds at the preview, consuming
 * the item, or cancels: it clears the selection and resets building. Starting to swim hides the
 * preview.
 */
using Acme.Gui.Controllers;
using Acme.Gui.Signals;
using Construct.Model;
using Containers.Controllers;
using Containers.Models;
using Other;
using Setting.Models;
using Statistics.Signals;
using Survival.Models;
using Survival.Signals;
using Survival.Windows;
using Things.Enums;
using Things.Models;
using UnityEngine;

namespace Survival.Activities
{
    public class Build : IActivityLerp
    {
        private readonly Constructions _constructions;
        private readonly BuilderPreviewManager _preview;
        private readonly StackContainer _container;
        private readonly Arms _arms;
        private readonly Signals.Swimming _onSwimming;
        private readonly BuildComplete _buildComplete;
        private readonly HorizontalPlane _plane;
        private readonly StatisticsInc _statisticsInc;
        /// <summary>
        /// The main camera's transform, captured once in the constructor; a main camera must exist
        /// when this class is created.
        /// </summary>
        private readonly Transform _transform;
        private readonly ResetBuilding _onResetBuilding;
        private readonly Coordinates _coordinates;
        private readonly PlayerLookAt _lookAt;
        private readonly Stations _stations;

        /// <summary>
        /// _construction is the construction looked up for the selected item. _currentUsed is the
        /// thing type recorded by Press and read by Release. _icon and _isCheck come from the
        /// preview.
        /// </summary>
        Construction _construction;
        bool _use;
        string _icon;
        ThingType _currentUsed;


        public Build(StackContainer container, Constructions constructions, BuilderPreviewManager preview, BuildComplete buildComplete, Arms arms, Signals.Swimming onSwimming, HorizontalPlane plane, StatisticsInc statisticsInc, PlayerLookAt lookAt, Stations stations, ResetBuilding onResetBuilding)
        {
            this._container = container;
            this._constructions = constructions;
            this._preview = preview;
            this._buildComplete = buildComplete;
            this._arms = arms;
            this._onSwimming = onSwimming;
            this._plane = plane;
            this._statisticsInc = statisticsInc;
            this._lookAt = lookAt;
            this._stations = stations;
            this._transform = UnityEngine.Camera.main.transform;

            // Only the start of swimming hides the preview; stopping swimming does nothing here.
            _onSwimming.Listen(b => { if (b) _preview.Hide(); });
            this._onResetBuilding = onResetBuilding;
        }

        /// <summary>
        /// Filled by the preview's Show call, so it stays null until a preview has been shown.
        /// </summary>
        public string Icon { get { return _icon; } }
        public int Priority { get { return 650; } }

        bool _isCheck;
        public bool IsActual(ScreenState state)
        {
            switch (state)
            {
                case ScreenState.Play:
                    Cell cell = _container.Selected();

                    // Both conditions must hold: the item's use is a hammer, and its kind is a
                    // build or single build.
                    bool result = (cell != null && cell.Thing != null
                        && (cell.Thing.Use == ThingUse.Hammer || cell.Thing.Use == ThingUse.MetalHammer)
                        && (cell.Thing.Kind == ThingClass.Build || cell.Thing.Kind == ThingClass.SingleBuild));

                    if (result)
                    {
                        // An item with an empty build element is not actual and hides the preview.
                        if (cell.Thing.OnBuild.Element == string.Empty)
                        {
                            _preview.Hide();
                            return false;
                        }

                        _construction = _constructions.Find(cell.Thing.OnBuild.Element);
                        Vector3 point;
                        var origin = _transform.position;

                        // Setting the origin's height to the hit point makes the distance
                        // horizontal. For example, camera at (0,1.6,0) and hit at (0,0,2) gives a
                        // distance of 2, which is shown; a hit at (0,0,0.3) gives 0.3, which is
                        // below 0.4 and hidden.
                        if (_plane.Cast(_transform.position, _transform.rotation, out point))
                        {
                            origin.y = point.y;
                            var distance = Vector3.Distance(origin, point);
                            if (distance < 0.4f || distance > 4f)
                            {
                                _preview.Hide();
                                return false;
                            }

                            // Show returns the icon for the action button and whether placement is
                            // allowed; Check then reports that second value.
                            _preview.Show(_transform.position, point, _construction, out _icon, out _isCheck);
                            _arms.Draw(cell.Thing.Uid, cell.Thing.Use);
                        }
                        else
                        {
                            _preview.Hide();
                            result = false;
                        }
                    }
                    else
                        _preview.Hide();

                    return result;
                default:
                    _preview.Hide();
                    return false;
            }
        }

        public void Act()
        {
            Press();
        }

        public bool Check()
        {
            return _isCheck;
        }

        #region IActivityLerp
        public bool IsUse()
        {
            return _use;
        }
        /// <summary>
        /// Assumes a selected cell exists, since IsActual only succeeds with one. The arm animation
        /// gets an empty action because the building itself happens on Release.
        /// </summary>
        public float Press()
        {
            _use = true;
            var cell = _container.Selected();
            if (cell.Thing != null)
            {
                _currentUsed = cell.Thing.Uid;
                _arms.Use(cell.Thing.Use, () => { });
            }
            return 0f;
        }
        public void Release()
        {
            _use = false;
            // Release decides the outcome: an accepted preview builds and consumes the item;
            // anything else cancels.
            if (_preview.Accept())
            {
                _buildComplete.Fire(_currentUsed.Uid);
                // Bonfires and any thing whose uid matches a station turn the player's view toward
                // the new object.
                if (_currentUsed.Uid == "Bonfire" || _stations.List.FindIndex((s) => s.Uid == _currentUsed.Uid) != -1)
                {
                    var pos = _preview.View.transform.position;
                    // The look target is above the preview's position, 0.1 below camera height, so
                    // the view turns mostly horizontally. The 0.8 is passed to the look-at signal
                    // as given.
                    Vector3 point = new Vector3(pos.x, _transform.position.y - 0.1f, pos.z);
                    _lookAt.Fire(point, 0.8f);
                }

                // The item is consumed only after a successful placement.
                _container.RemoveSelected();
                _statisticsInc.Fire("build.item." + _currentUsed.Uid);
                D.Log("item build " + _currentUsed.Uid);
            }
            else
            {
                // A rejected placement cancels building entirely: selection, building state and
                // arm drawing are all reset.
                _container.Deselect();
                _onResetBuilding.Fire();
                _arms.Disable();
            }
        }

        public void NotActual()
        {
            _use = false;
        }
        #endregion
    }
}
