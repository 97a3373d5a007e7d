/*
 * Classifies injection variables as Constant or Variable. It splits them per step key and lets a
 * selector, chosen by the kind of each group's first entry, judge each group.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Factories
{
    internal class ConstantOrVariableFactory
    {
        public ConstantOrVariableFactory()
            : this(new SelectorFactory())
        {
        }

        public ConstantOrVariableFactory(ISelectorFactory selectorFactory)
        {
            _selectorFactory = selectorFactory;
        }

        public ConstantOrVariable CheckIfVariable(IEnumerable<IVariables> injectionVariables)
        {
            // One variable step group makes the whole set Variable. Empty input yields Constant
            // because Any finds nothing.
            bool isVariable = injectionVariables
                .GroupBy(iv => iv.StepKey)
                .Any(iv => CheckIfVariable(iv.ToList()));
            return isVariable ? ConstantOrVariable.Variable : ConstantOrVariable.Constant;
        }

        private bool CheckIfVariable(IReadOnlyCollection<IVariables> injectionVariables)
        {
            // Groups from GroupBy are never empty, so First cannot fail here. The first entry
            // alone decides which selector judges the whole group.
            return _selectorFactory.Create(injectionVariables.First()).CheckIfVariable(injectionVariables);
        }

        #region Member Variables

        private readonly ISelectorFactory _selectorFactory;

        #endregion
    }
}
