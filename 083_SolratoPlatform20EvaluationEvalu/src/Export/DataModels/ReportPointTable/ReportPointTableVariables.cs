/*
 * Turns user-defined variables into one table variable per distinct key and exposes the result for
 * enumeration. The private constructor makes GetTableVariables the only way to create an instance.
 * That method merges entries that share a key and numbers each key in the order it is first seen.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Export.DataModels.ReportPointTable
{
    internal class ReportPointTableVariables : IEnumerable<ReportPointTableVariable>
    {
        private readonly IReadOnlyCollection<ReportPointTableVariable> _variables;

        private ReportPointTableVariables(IReadOnlyCollection<ReportPointTableVariable> variables)
        {
            _variables = variables;
        }

        public static ReportPointTableVariables GetTableVariables(IEnumerable<IUserDefinedVariable> allVariables)
        {
            var variableMap = new Dictionary<string, ReportPointTableVariable>();
            foreach (var variable in allVariables)
            {
                var existingVariable = GetExistingVariable(variableMap, variable.Key);
                if (existingVariable == null)
                {
                    // The index is the map's count before this insert, so keys are numbered 0, 1,
                    // 2 in first-seen order; for example, the keys A, B, A give A=0 and B=1.
                    variableMap.Add(
                        variable.Key,
                        new ReportPointTableVariable(variable.Key, variable.IsNumericalValue, variableMap.Count));
                }
                else
                {
                    // A key counts as numeric only if every occurrence is numeric: A(true)
                    // followed by A(false) leaves A false, and once the flag is false it stays
                    // false.
                    existingVariable.IsNumericalValue &= variable.IsNumericalValue;
                }
            }

            // Sorting by Index puts the list in first-seen order, because the order of dictionary
            // values is not guaranteed.
            return new ReportPointTableVariables(variableMap.Values.OrderBy(v => v.Index).ToList());
        }

        private static ReportPointTableVariable GetExistingVariable(
            IReadOnlyDictionary<string, ReportPointTableVariable> variableMap,
            string key)
        {
            ReportPointTableVariable variable;
            if (!variableMap.TryGetValue(key, out variable))
            {
                return null;
            }

            return variable;
        }

        public IEnumerator<ReportPointTableVariable> GetEnumerator()
        {
            return _variables.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
