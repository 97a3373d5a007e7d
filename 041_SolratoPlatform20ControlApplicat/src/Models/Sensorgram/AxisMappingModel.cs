/*
 * Tracks which axes a chart shows as curves are mapped to it one by one. The first curve's Y axis
 * becomes the left axis. A later curve with a different Y axis id goes to the right axis when
 * right axes are allowed; otherwise it goes to the left. A slot that meets a second, different id
 * is replaced by a shared mixed-type axis. The getters fall back to default axes when nothing has
 * been mapped, and Clear empties all three slots before a new set of curves.
 */
using Solrato.Platform20.Control.ApplicationManagement.Models;
using Resource = Solrato.Platform20.Control.ApplicationManagement.Properties.Resources;

namespace Solrato.Platform20.Control.ApplicationManagement.Models.Sensorgram
{
    public class AxisMappingModel
    {
        private readonly bool _allowRightScaleAxis;
        /// <summary>
        /// Returned by RightAxis while no curve has been mapped to the right, so callers always get
        /// an axis object, here an invisible one.
        /// </summary>
        private readonly AxisModel _hiddenAxis = new AxisModel(-1, "", "") { Visible = false };
        /// <summary>
        /// Shared by every slot that has seen two different axis ids; its id of -2 cannot match any
        /// id the provider hands out, since those start at 0.
        /// </summary>
        private readonly AxisModel _multipleTypeAxis = new AxisModel(-2, Resource.AxisType_MixedTypes, Resource.AxisUnit_MixedUnit) { Visible = true };
        private AxisModel _leftAxis;
        private AxisModel _xAxis;
        private AxisModel _rightAxis;
        private readonly AxisModel _defaultLeftAxis;
        private readonly AxisModel _defaultXAxis;

        public AxisModel LeftAxis
        {
            get { return _leftAxis ?? _defaultLeftAxis; }
        }

        public AxisModel RightAxis
        {
            get { return _rightAxis ?? _hiddenAxis; }
        }

        public AxisModel XAxis
        {
            get { return _xAxis ?? _defaultXAxis; }
        }

        public AxisMappingModel(bool allowRightScaleAxis)
        {
            _allowRightScaleAxis = allowRightScaleAxis;
            // Taken from the provider, so these defaults share ids with any curve axes created for
            // the same text and unit.
            _defaultLeftAxis = AxisModelProvider.GetAxisModel("Response", "RU");
            _defaultXAxis = AxisModelProvider.GetAxisModel("Time", "s");
        }

        public void Clear()
        {
            _leftAxis = null;
            _rightAxis = null;
            _xAxis = null;
        }

        /// <summary>
        /// Returns which Y side the curve was placed on. Example with right axes allowed: a
        /// Response curve (id 0) sets the left axis; a second curve with id 2 clones into the right
        /// slot and returns Right; a third curve with id 3 turns the right slot into the mixed
        /// axis.
        /// </summary>
        public YAxisMapping MapCurveToAxis(CurveModel curve)
        {
            YAxisMapping axisMapping = YAxisMapping.Left;
            if (_leftAxis == null)
            {
                // Unlike the other slots, the left slot stores the curve's own axis instance, not
                // a clone.
                _leftAxis = curve.AxisY;
            }
            else if (_leftAxis.Id != curve.AxisY.Id)
            {
                if (_allowRightScaleAxis)
                {
                    MapToAxisAndConvertMultiAxisIfNeeded(curve.AxisY, ref _rightAxis);
                    axisMapping = YAxisMapping.Right;
                }
                else
                {
                    MapToAxisAndConvertMultiAxisIfNeeded(curve.AxisY, ref _leftAxis);
                }
            }
            MapToAxisAndConvertMultiAxisIfNeeded(curve.AxisX, ref _xAxis);
            
            // Both slots are non-null here: the left was set above or earlier, and the helper
            // always fills the X slot.
            _leftAxis.Visible = true;
            _xAxis.Visible = true;
            if (_rightAxis != null)
            {
                _rightAxis.Visible = true;
            }
            return axisMapping;
        }

        private void MapToAxisAndConvertMultiAxisIfNeeded(AxisModel curveAxis, ref AxisModel mapToAxis)
        {
            if (mapToAxis == null)
            {
                mapToAxis = curveAxis.Clone() as AxisModel;
                return;
            }
            if (curveAxis.Id == mapToAxis.Id)
            {
                return;
            }
            // Once mixed, the slot stays mixed for every later curve until Clear, because -2 never
            // equals a real id.
            mapToAxis = _multipleTypeAxis;
        }
    }
}
