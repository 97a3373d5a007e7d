/*
 * Injection timeline markers: start, end and dissociation end.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Curves
{
    public enum InjectionEventType
    {
        Start,
        End,
        DissociationEnd
    }
}
