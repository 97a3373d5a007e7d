/*
 * Sensorgram kind, from None through active and reference to corrected forms.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Curves
{
    public enum SensorgramTypeEnum
    {
        None,
        Active,
        Reference,
        ReferenceSubtracted,
        SolventCorrected
    }
}
