/*
 * Holds one property for each evaluation item kind: sensorgram, plot, kinetics/affinity,
 * concentration and epitope binning. Each is an independent reference, so readers should
 * null-check whichever one they use.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvaluationItems
{
    public class EvaluationItemTypeSpecific
    {
        public EvaluationItemSensorgram Sensorgram { get; set; }
        public EvaluationItemPlot Plot { get; set; }
        public EvaluationItemKineticsAffinity KineticsAffinity { get; set; }
        public EvaluationItemConcentration Concentration { get; set; }
        public EvaluationItemEpitopeBinning EpitopeBinning { get; set; }
    }
}
