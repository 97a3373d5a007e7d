/*
 * Curve kinds with fixed int values. None is zero, which is also the default of an unset field.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public enum CurveType : int
    {
        None = 0,
        Sensorgram = 1,
        Temperature = 2,
        Generic = 3,
        Rmin = 4,
        Dip = 5,
        SensorgramReferenceSubtracted = 6,
        SensorgramOther = 7
    }
}
