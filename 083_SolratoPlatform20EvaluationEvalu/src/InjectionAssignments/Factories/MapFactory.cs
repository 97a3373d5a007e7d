/*
 * Builds an InjectionMap that records, per injection key, whether its values are constant or
 * variable. Entries whose type is outside InjectionFilter are dropped. The rest are grouped by
 * InjectionKey, and each group goes to the classifier.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Resources;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Factories
{
    public class MapFactory
    {
        public MapFactory()
            : this(new ConstantOrVariableFactory())
        {
        }

        /// <summary>
        /// A custom selector factory reaches the classifier through the private constructor.
        /// </summary>
        public MapFactory(ISelectorFactory selectorFactory)
            : this(new ConstantOrVariableFactory(selectorFactory))
        {
        }

        private MapFactory(ConstantOrVariableFactory constantOrVariableFactory)
        {
            _constantOrVariableFactory = constantOrVariableFactory;
        }

        public InjectionMap Create(IEnumerable<IVariables> variables)
        {
            var filtered = variables.Where(i => InjectionFilter.Contains(i.InjectionKey.VariablesType));
            // GroupBy makes the keys unique, so ToDictionary never meets a duplicate. The
            // classifier then splits each group again by step key.
            var dictionary = filtered
                .GroupBy(i => i.InjectionKey)
                .ToDictionary(i => i.Key, _constantOrVariableFactory.CheckIfVariable);

            return new InjectionMap(dictionary);
        }

        #region Member Variables

        private readonly ConstantOrVariableFactory _constantOrVariableFactory;

        #endregion
    }
}
