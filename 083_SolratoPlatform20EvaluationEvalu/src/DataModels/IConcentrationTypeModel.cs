/*
 * Exposes the concentration unit of an item as the enum type.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public interface IConcentrationTypeModel
    {
        ConcentrationUnitDataModelType ConcentrationUnit { get; }
    }
}
