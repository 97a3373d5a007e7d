/*
 * Declares one operation that creates shared user-defined variables for all injections of the same
 * type and index, using cycle data.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public interface IUserDefinedVariableSameForAllFactory
    {
        void CreateSameUserDefinedVariablesForAllInjectionsOfSameTypeAndIndex(DataModelFactoryCycleDataProvider cycleDataProvider);
    }
}
