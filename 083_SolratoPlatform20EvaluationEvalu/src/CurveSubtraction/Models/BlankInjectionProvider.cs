/*
 * Adapts a VariableAndResponseInjectionProvider to the IBlankInjectionProvider interface. The
 * blank subtraction injection is the wrapped provider's response injection. The named
 * sub-injection for the selected blank subtraction injection is read from the wrapped provider on
 * every access.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.Models
{
    public class BlankInjectionProvider : IBlankInjectionProvider
    {
        private readonly VariableAndResponseInjectionProvider _variableAndResponseInjectionProvider;

        public BlankInjectionProvider(VariableAndResponseInjectionProvider variableAndResponseInjectionProvider)
        {
            _variableAndResponseInjectionProvider = variableAndResponseInjectionProvider;
        }

        /// <summary>
        /// Delegates straight to ResponseInjection and applies no selection logic of its own to
        /// curveInjectionsModel.
        /// </summary>
        public IInjectionModel BlankSubtractionInjection(InjectionsModel curveInjectionsModel)
        {
            return _variableAndResponseInjectionProvider.ResponseInjection(curveInjectionsModel);
        }

        /// <summary>
        /// Not cached: each read asks the wrapped provider again, so it follows any later change in
        /// that provider's selection.
        /// </summary>
        public NamedSubInjectionType NamedSubInjectionForSelectedBlankSubtractionInjection => _variableAndResponseInjectionProvider.NamedSubInjectionForSelectedResponseInjection;
    }
}
