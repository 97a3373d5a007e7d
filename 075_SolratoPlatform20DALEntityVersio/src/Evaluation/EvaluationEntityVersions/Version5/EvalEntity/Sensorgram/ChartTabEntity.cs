/*
 * State of one sensorgram chart tab: whether it is selected, plus its chart settings and its
 * curve-subtraction settings.
 */
using System;

using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.SensorgramChart;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.Sensorgram.CurveSubtraction;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.Sensorgram {
    public class ChartTabEntity {
        #region Properties

        public bool IsSelected { get; set; }
        public SensorgramChartEntity SensorgramChartEntity { get; set; }
        public CurveSubtractionEntity CurveSubtractionEntity { get; set; }

        #endregion
    }
}
