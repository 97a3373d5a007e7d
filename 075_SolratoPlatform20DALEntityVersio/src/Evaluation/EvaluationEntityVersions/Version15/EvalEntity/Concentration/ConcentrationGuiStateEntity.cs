/*
 * Records concentration view flags and a list of dashboard element GUI states. The first two flags
 * match the sensorgram GUI state flags of the same names.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration
{
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Dashboard;

    using System.Collections.Generic;

    public class ConcentrationGuiStateEntity
    {
        public bool IsExcludedDataShown { get; set; }

        public bool IsCurveMarkersShown { get; set; }

        public bool IsSettingsVisible { get; set; }

        public List<DashboardElementGuiStateEntity> DashboardElements { get; set; }
    }
}
