/*
 * Holds the state of one sensorgram chart tab: whether it is selected, its chart entity and its
 * curve subtraction settings. Both reference members start null here, even though
 * CurveSubtractionEntity sets its own default mode when it is created.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.SensorgramChart;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Sensorgram.CurveSubtraction;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Sensorgram
{
    public class ChartTabEntity
    {
        #region Properties

        public bool IsSelected { get; set; }

        public SensorgramChartEntity SensorgramChartEntity { get; set; }

        public CurveSubtractionEntity CurveSubtractionEntity { get; set; }

        #endregion Properties
    }
}
