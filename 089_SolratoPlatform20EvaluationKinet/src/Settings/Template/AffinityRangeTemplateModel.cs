/*
 * Holds the affinity range values a template carries: a relative time, an integer window and a
 * relative position enum.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.Template
{
    public class AffinityRangeTemplateModel
    {
        public double RelativeTime { get; set; }
        public int Window { get; set; }
        public RelativePosition RelativePosition { get; set; }
    }
}
