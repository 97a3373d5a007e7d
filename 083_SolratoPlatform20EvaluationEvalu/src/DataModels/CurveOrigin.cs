/*
 * Identifies where a curve comes from: a cycle and an analysis step, plus the flow channel, flow
 * cell and sensorgram type. Run, cycle and temperature values are read from the wrapped cycle on
 * each access rather than stored. Step purpose and name are read from the wrapped step in the same
 * way. WithType returns a new instance over the same cycle, step and channel and leaves the
 * original unchanged.
 */
using System;
using CycleDataModel = Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.CycleDataModel;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public class CurveOrigin
    {
        #region Constructor

        public CurveOrigin(CycleDataModel cycle, IStepDataModel step, short flowChannel, FlowCellType flowCell, SensorgramType sensorgramType)
        {
            _cycle = cycle;
            _step = step;

            FlowChannel = flowChannel;
            FlowCell = flowCell;
            SensorgramType = sensorgramType;
        }

        #endregion

        #region Properties

        public Guid RunId => _cycle.RunId;
        public int RunNumber => _cycle.RunNumber;
        public bool IsSingleRun => _cycle.IsSingleRun;
        public short CycleNumber => _cycle.CycleNumber;
        public int CumulativeCycleNumber => _cycle.CumulativeCycleNumber;
        public short FlowChannel { get; }
        public FlowCellType FlowCell { get; private set; }
        public SensorgramType SensorgramType { get; }
        /// <summary>
        /// The label comes from SensorgramTypeExtensions, so an undefined type shows as "None"
        /// rather than throwing.
        /// </summary>
        public string SensorgramTypeDisplayName => SensorgramType.ToDisplayName();

        public CycleDataModel.StepPurposeDataModelType AnalysisStepPurpose => _step.Purpose;

        public string AnalysisStepName => _step.Name;

        public float? Temperature => _cycle.Temperature;

        #endregion

        #region Methods

        public CurveOrigin WithType(SensorgramType type, FlowCellType flowCell)
        {
            return new CurveOrigin(_cycle, _step, FlowChannel, flowCell, type);
        }

        #endregion

        #region Instance Variables

        private readonly CycleDataModel _cycle;
        private readonly IStepDataModel _step;

        #endregion
    }
}
