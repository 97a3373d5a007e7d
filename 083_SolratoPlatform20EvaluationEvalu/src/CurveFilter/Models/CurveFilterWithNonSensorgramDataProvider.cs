/*
 * Curve filter data source over EvaluationData whose curve, cycle and user-defined variable
 * queries all include the non-sensorgram curves. Most members forward directly to the evaluation
 * data. RunNumber turns a run identifier into a one-based position in the run list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models
{
    public class CurveFilterWithNonSensorgramDataProvider : ICurveFilterDataProvider
    {
        private readonly EvaluationData _evaluationData;

        public CurveFilterWithNonSensorgramDataProvider(EvaluationData evaluationData)
        {
            _evaluationData = evaluationData;
        }

        public IEnumerable<ICurveDataModel> IncludedCurves => _evaluationData.IncludedCurvesWithNonSensorgramCurves;

        public IEnumerable<CycleModel> OrderedCycles => _evaluationData.OrderedCyclesWithNonSensorgramCurves;

        /// <summary>
        /// Gathers the user-defined variables of every injection on the included run curves whose
        /// type and index equal the argument. It then deduplicates the key and type pairs with
        /// UserDefinedVariableKeyAndTypeComparer. The query is lazy and runs again on each
        /// enumeration.
        /// </summary>
        public IEnumerable<UserDefinedVariableKeyAndType> UserDefinedVariableKeysAndTypesOfInjectionTypeAndIndex(InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            return _evaluationData.IncludedRunCurvesWithNonSensorgramCurves()
                .SelectMany(c => c.InjectionModels
                    .Where(i => i.InjectionTypeAndIndexModel.Equals(injectionTypeAndIndex)))
                .SelectMany(i => i.UserDefinedVariables)
                .Select(v => new UserDefinedVariableKeyAndType(v.Key, v.IsNumericalValue))
                .Distinct(new UserDefinedVariableKeyAndTypeComparer());
        }

        public IEnumerable<Guid> Runs => _evaluationData.Runs;
        /// <summary>
        /// Returns a one-based position: for runs [a, b, c], RunNumber(b) gives 1 + 1 = 2. An
        /// unknown id gives -1 + 1 = 0. The run list is copied on every call.
        /// </summary>
        public int RunNumber(Guid runId)
        {
            return Runs.ToList().IndexOf(runId) + 1;
        }

        public bool HasSolventCorrectedCurves => _evaluationData.HasSolventCorrectedCurves;

        public bool HasNonSensorgramCurves => _evaluationData.HasNonSensorgramCurves;
    }
}
