/*
 * Decides, on each Show call with the player position and a hit point, whether the chosen
 * construction may be placed there, and tells the view to show a right or a wrong preview. The hit
 * is snapped to a grid cell and orientation through Coordinates. Support is checked through
 * Building and Builder, and the reach, door, enemy and water checks can reject the spot. Show
 * caches the placement, position, rotation and construction it worked out. Accept later builds
 * with exactly those cached values, and only if the last Show marked the spot acceptable.
 */
using Construct;
using Construct.Model;
using Survival.Widgets;
using UnityEngine;

namespace Survival.Windows
{
    public class BuilderPreviewManager
    {
        private readonly BuilderPreview _view;
        private readonly Building _building;
        private readonly Builder _builder;
        private readonly Coordinates _coordinates;

        private Air _placement;
        private Vector3 _position;
        private Quaternion _rotation;

        private Construction _construction;
        private bool _acceptable;

        public BuilderPreviewManager(BuilderPreview view, Building building,
                                     Builder builder, Coordinates coordinates)
        {
            _view = view;
            _building = building;
            _builder = builder;
            _coordinates = coordinates;
        }

        public BuilderPreview View => _view;

        public bool Show(Vector3 position, Vector3 hit, Construction construction, out string icon, out bool isCheck)
        {
            // Reset first, so Accept fails unless this call ends with a right preview.
            _acceptable = false;
            _construction = construction;

            _placement = _construction.Placement;

            // Ground and Center placements are checked against platform cells, and every other
            // placement is checked against wall cells.
            var ground = _placement == Air.Ground || _placement == Air.Center;
            _position = _coordinates.ToPosition(hit);
            var grid = _coordinates.ToGrid(_position);
            _rotation = _coordinates.Orientation(grid);

            var placementGround = false;
            var isGroundConnected = _building.IsGroundConnected(grid, _placement);
            var isInWater = _construction.SectionType == SectionType.InWaterConnected || _construction.SectionType == SectionType.InWater;
            // A grid Z of zero or below counts as the ground level; the three branches below
            // choose how placementGround is decided.
            var isNearGround = grid.Z <= 0;
            if (isNearGround && isInWater)
            {
                // At ground level, in-water sections need only a ground connection for the cell.
                placementGround = isGroundConnected;
            }
            else if (isNearGround)
            {
                var isCenter = _construction.SectionType == SectionType.Center;
                // The section tested for support is built for this cell and the snapped rotation's
                // Y angle, truncated to an int.
                var supported = _builder.HasSupport(
                    _construction.GetSection(grid, (int) _rotation.eulerAngles.y),
                    _construction.SectionType);
                if (isCenter)
                {
                    placementGround = supported;
                }
                else
                {
                    // Non-center sections at ground level pass if they are either ground-connected
                    // or supported; Center sections must be supported.
                    placementGround = isGroundConnected || supported;        
                }
            }
            else
            {
                var type = _construction.SectionType;
                // Above ground level, a Ground section with no ground connection is tested for
                // support as AirGround instead.
                if (!isGroundConnected && type == SectionType.Ground)
                {
                    type = SectionType.AirGround;
                }
                placementGround = _builder.HasSupport(
                    _construction.GetSection(grid, (int) _rotation.eulerAngles.y),
                    type);
            }

            var preview = ground ? _coordinates.IsPlatform(grid) : _coordinates.IsWall(grid);
            var magnitude = Vector3.Distance(position, _position);
            // The distance is measured to the snapped position, not to the raw hit. For example, 3
            // units is within reach, while 0.3 or 4.5 hides the preview and returns false.
            var isOutOfReach = magnitude < 0.4f || magnitude > 4f;
            if (isOutOfReach)
            {
                _view.Hide();
                icon = "icon-empty";
                isCheck = false;
                return false;
            }
            var doorAround = false;
            // A ray is cast from the player toward the hit, limited to that same distance. If the
            // first object it hits has "Door" in its name, the preview is marked wrong.
            if (Physics.Raycast(position, hit - position, out var raycastHit, magnitude))
            {
                var gameObjectName = raycastHit.transform.gameObject.name;
                doorAround = gameObjectName != null && gameObjectName.Contains("Door");
            }

            _view.SetPositionForGizmo(hit);
            // Any collider on the "Enemy" layer within 0.25 units of the hit also makes the
            // preview wrong.
            var enemyHit = Physics.OverlapSphere(hit, 0.25f, LayerMask.GetMask("Enemy")).Length > 0;
            bool boatOnTheWater = BoatOnTheWatter(_construction, _position);
            // An in-water section above height zero is treated like an out-of-reach spot: the
            // preview is hidden and Show returns false.
            if (!boatOnTheWater)
            {
                _view.Hide();
                icon = "icon-empty";
                isCheck = false;
                return false;
            }
            // Returning true means a preview is visible, whether right or wrong; isCheck and the
            // icon tell the two apart.
            if (placementGround && preview && _building.IsEmpty(_position, _placement) && !doorAround && !enemyHit)
            {                
                _view.Right(_construction, _position, _rotation);
                _acceptable = true;
                icon = "function_icon_01";
                isCheck = true;
            }
            else
            {
                _view.Wrong(_construction, _position, _rotation);
                icon = "icon-empty";
                isCheck = false;
            }

            return true;
        }

        private bool BoatOnTheWatter(Construction construction, Vector3 position)
        {
            var isInWater = construction.SectionType == SectionType.InWaterConnected || construction.SectionType == SectionType.InWater;
            // Only in-water section types are restricted. For example, InWater at y 0.5 gives
            // false, at y 0 it gives true, and any other type gives true at any height.
            if (isInWater && position.y > 0)
            {
                return false;
            }

            return true;
        }

        public void Hide()
        {
            _view.Hide();
        }

        public bool Accept()
        {
            // A null result from Builder.Create counts as failure even when the last preview was
            // acceptable.
            return _acceptable && _builder.Create(_construction, _placement, _position, _rotation) != null;
        }
    }
}
