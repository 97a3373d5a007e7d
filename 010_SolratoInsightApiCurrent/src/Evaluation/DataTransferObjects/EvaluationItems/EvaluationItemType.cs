/*
 * Kinds of evaluation item, from Sensorgram (0) through EpitopeBinning (4).
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvaluationItems
{
    public enum EvaluationItemType
    {
        Sensorgram,
        Plot,
        KineticsAffinity,
        Concentration,
        EpitopeBinning,
    }
}
