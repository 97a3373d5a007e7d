/*
 * Applies a template's blank injection choice to an evaluation only when that choice is among the
 * available blank injections. The template value is first applied to a temporary empty model, so
 * it can be compared with the candidates without touching the evaluation. Only on a match is it
 * applied a second time, to the evaluation's selected blank injection. A null template, evaluation
 * model or logger throws ArgumentNullException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveSubtraction.Template
{
    public static class BlankInjectionTemplateApplier
    {
        public static bool Apply(
            BlankInjectionTemplateModel templateModel,
            BlankInjectionSelectionModel evaluationModel,
            IEnumerable<InjectionTypeAndIndexAndSubInjectionModel> availableBlankInjections,
            IEvaluationTemplateLogger logger)
        {
            if (templateModel == null)
            {
                throw new ArgumentNullException(nameof(templateModel));
            }
            if (evaluationModel == null)
            {
                throw new ArgumentNullException(nameof(evaluationModel));
            }
            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }

            var tempSelectedBlankInjection = InjectionTypeAndIndexAndSubInjectionModel.CreateEmptyTypeAndIndexAndSubInjection();
            InjectionTypeAndIndexAndSubInjectionTemplateApplier
                .Apply(templateModel.SelectedBlankInjection, tempSelectedBlankInjection);
            // A null candidate list is not an error: it is handled like an empty list, logs
            // BlankSubtractionBlankNotAvailable and returns false, and the selection stays
            // unchanged.
            var availableBlankInjectionList = availableBlankInjections?.ToList();
            if (availableBlankInjectionList == null || availableBlankInjectionList.Any(i => i.Equals(tempSelectedBlankInjection)) == false)
            {
                logger.Add(EvaluationTemplateMessageType.BlankSubtractionBlankNotAvailable);
                return false;
            }
            // The target is the object returned by SelectedBlankInjection, not its setter, so the
            // change goes straight into the shared BlankInjectionModel.
            InjectionTypeAndIndexAndSubInjectionTemplateApplier.Apply(templateModel.SelectedBlankInjection, evaluationModel.SelectedBlankInjection);

            return true;
        }
    }
}
