/*
 * Three injection events; Start is 0 and the default.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments
{
    public enum InjectionEvent
    {
        Start,

        End,

        DissociationEnd
    }
}
