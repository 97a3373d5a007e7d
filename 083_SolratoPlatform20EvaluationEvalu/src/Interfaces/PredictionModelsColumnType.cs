/*
 * Column for ordering prediction model pages, with ModifiedDate as the zero default.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces
{
    public enum PredictionModelsColumnType
    {
        ModifiedDate,
        Name,
        ModifiedBy,
        Type,
        CreatedDate,
        CreatedBy,
        Version,
        Action
    }
}
