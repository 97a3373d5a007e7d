/*
 * Gives the blank-subtraction logic the selected blank injection by finding the matching injection
 * in a curve's InjectionsModel by type and index, and reports the named sub-injection separately.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveSubtraction
{
    public class BlankInjectionProvider : IBlankInjectionProvider
    {
        /// <summary>
        /// Internal so that BlankInjectionSelectionModel can reach and change the same model
        /// instance this provider reads.
        /// </summary>
        internal BlankInjectionModel BlankInjectionModel { get; }

        internal BlankInjectionProvider(BlankInjectionModel blankInjectionModel)
        {
            BlankInjectionModel = blankInjectionModel;
        }

        public IInjectionModel BlankSubtractionInjection(InjectionsModel curveInjectionsModel)
        {
            // The lookup ignores the named sub-injection, so the sub-injection choice is read
            // through NamedSubInjectionForSelectedBlankSubtractionInjection instead.
            return curveInjectionsModel
                .GetInjectionModel(BlankInjectionModel.BlankInjection.ToTypeAndIndexIgnoreNamedSubInjection());
        }

        public NamedSubInjectionType NamedSubInjectionForSelectedBlankSubtractionInjection
        {
            get { return BlankInjectionModel.BlankInjection.NamedSubInjection; }
        }
    }
}
