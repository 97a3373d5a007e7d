/*
 * Selects whether x and y values are taken before or after despiking.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public enum XyValuesDespikingMode
    {
        BeforeDespiking, AfterDespiking
    }
}
