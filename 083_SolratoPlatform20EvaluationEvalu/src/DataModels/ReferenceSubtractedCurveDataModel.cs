/*
 * A reference-subtracted curve built from an active curve and its own computed points. Cycle,
 * axis, chip, immobilization, step, unit and step purpose are read through from the active curve,
 * while the key, points, injections and report points belong to this object. Its origin copies the
 * active curve's but is marked as reference-subtracted on the given flow cell.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public class ReferenceSubtractedCurveDataModel : ICurveDataModel
    {
        private readonly ICurveDataModel _active;
        private readonly float[] _xValues;
        private readonly double[] _yValues;
        /// <summary>
        /// Starts empty; the getter hands out this list itself, so points added through it belong
        /// to this curve.
        /// </summary>
        private readonly List<ReportPointDataModel> _reportPoints;

        public ReferenceSubtractedCurveDataModel(ICurveDataModel active, IKey curveKey, FlowCellType flowCellType,
                                                 float[] xValues, double[] yValues,
                                                 IEnumerable<IInjectionModel> injectionModels)
        {
            _active = active;
            CurveKey = curveKey;
            // The arrays are kept as passed, not copied, so a caller changing them afterwards
            // changes this curve.
            _xValues = xValues;
            _yValues = yValues;
            _reportPoints = new List<ReportPointDataModel>();
            // Copied into a new list, so later changes to the source sequence are not seen.
            InjectionModels = injectionModels.ToList();
            CurveOrigin = _active.CurveOrigin.WithType(SensorgramType.RefSub, flowCellType);
        }

        public CycleModel Cycle => _active.Cycle;
        public CurveOrigin CurveOrigin { get; }
        public Axis Axis => _active.Axis;
        public IKey CurveKey { get; }
        public System.Guid ChipId => _active.ChipId;
        public ImmobilizationDataModel ImmobilizationDataModel => _active.ImmobilizationDataModel;
        public ICollection<ReportPointDataModel> ReportPoints => _reportPoints;
        public string StepName => _active.StepName;
        public List<IInjectionModel> InjectionModels { get; }
        public ConcentrationUnitDataModelType ConcentrationUnitDataModel => _active.ConcentrationUnitDataModel;
        public CycleDataModel.StepPurposeDataModelType StepPurpose => _active.StepPurpose;

        /// <summary>
        /// Each read returns fresh copies of both arrays, so callers cannot alter the stored points
        /// through the result.
        /// </summary>
        public XyValues XyValues
        {
            get
            {
                var xValues = new float[_xValues.Length];
                var yValues = new double[_yValues.Length];
                System.Array.Copy(_xValues, xValues, _xValues.Length);
                System.Array.Copy(_yValues, yValues, _yValues.Length);
                return new XyValues(xValues, yValues);
            }
        }
    }
}
