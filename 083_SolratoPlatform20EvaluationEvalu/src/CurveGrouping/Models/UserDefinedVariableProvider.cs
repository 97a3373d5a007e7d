/*
 * Supplies the distinct keys of the user-defined variables found on the injection models of the
 * included run curves in one evaluation's data.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models
{
    public sealed class UserDefinedVariableProvider : IUserDefinedVariableProvider
    {
        private readonly EvaluationData _evaluationData;

        public UserDefinedVariableProvider(EvaluationData evaluationData)
        {
            _evaluationData = evaluationData;
        }

        /// <summary>
        /// The query is deferred, so it reads the evaluation data each time it is enumerated;
        /// Distinct compares keys with default, case-sensitive string equality.
        /// </summary>
        public IEnumerable<string> AvailableUserDefinedVariableKeys()
        {
            return _evaluationData.IncludedRunCurves().SelectMany(c => c.InjectionModels.Select(i => i)).SelectMany(i => i.UserDefinedVariables).
                Select(imd => imd.Key).Distinct();
        }
    }
}
