/*
 * Implements the factory with a method that does nothing, so no shared user-defined variables are
 * ever created.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
  public sealed class NoUserDefinedVariableSameForAllFactory : IUserDefinedVariableSameForAllFactory
  {
    public void CreateSameUserDefinedVariablesForAllInjectionsOfSameTypeAndIndex(
      DataModelFactoryCycleDataProvider cycleDataProvider)
    {
    }
  }
}
