/*
 * Applies a saved epitope binning injection template to an evaluation's three slots, one slot at a
 * time. A slot takes the template's selection in three cases: no list of available injections is
 * given for it, the list contains an injection with the same type, index and named sub-injection,
 * or the template selects type None. Otherwise a not-available message is logged and that slot
 * keeps its current assignment. Every slot is tried even after another fails, and the result is
 * true only when all three were applied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using JetBrains.Annotations;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveInjection.Template
{
    public static class EpitopeBinningAssignableInjectionsTemplateApplier
    {
        public static bool Apply(
            [NotNull] EpitopeBinningAssignableInjectionsTemplateModel templateModel,
            [NotNull] EpitopeBinningAssignableInjectionsModel evaluationModel,
            [CanBeNull] IEnumerable<InjectionTypeAndIndexAndSubInjectionModel> primaryAntibodyInjections,
            [CanBeNull] IEnumerable<InjectionTypeAndIndexAndSubInjectionModel> secondaryAntibodyInjections,
            [CanBeNull] IEnumerable<InjectionTypeAndIndexAndSubInjectionModel> antigenInjections,
            [NotNull] IEvaluationTemplateLogger logger)
        {
            if (templateModel == null) { throw new ArgumentNullException(nameof(templateModel)); }
            if (evaluationModel == null) { throw new ArgumentNullException(nameof(evaluationModel)); }
            if (logger == null) { throw new ArgumentNullException(nameof(logger)); }

            // Example: if only the template's antigen is missing from antigenInjections, primary
            // and secondary are applied, AntigenInjectionNotAvailable is logged and false is
            // returned.
            var match = true;
            // ReSharper disable once PossibleMultipleEnumeration
            if (primaryAntibodyInjections == null
                || Contains(primaryAntibodyInjections, templateModel.PrimaryAntibodyInjection)
                || templateModel.PrimaryAntibodyInjection.InjectionType == InjectionDataModelType.None)
            {
                Apply(templateModel, evaluationModel, AssignableInjectionType.PrimaryAntibodyInjection);
            }
            else
            {
                logger.Add(EvaluationTemplateMessageType.PrimaryAntibodyInjectionNotAvailable);
                match = false;
            }

            // ReSharper disable once PossibleMultipleEnumeration
            if (secondaryAntibodyInjections == null
                || Contains(secondaryAntibodyInjections, templateModel.SecondaryAntibodyInjection)
                || templateModel.SecondaryAntibodyInjection.InjectionType == InjectionDataModelType.None)
            {
                Apply(templateModel, evaluationModel, AssignableInjectionType.SecondaryAntibodyInjection);
            }
            else
            {
                logger.Add(EvaluationTemplateMessageType.SecondaryAntibodyInjectionNotAvailable);
                match = false;
            }

            if (antigenInjections == null
                || Contains(antigenInjections, templateModel.AntigenInjection)
                || templateModel.AntigenInjection.InjectionType == InjectionDataModelType.None)
            {
                Apply(templateModel, evaluationModel, AssignableInjectionType.AntigenInjection);
            }
            else
            {
                logger.Add(EvaluationTemplateMessageType.AntigenInjectionNotAvailable);
                match = false;
            }

            return match;
        }

        /// <summary>
        /// A candidate matches only when type, index and named sub-injection are all equal, so an
        /// entry with the same type but another index does not count.
        /// </summary>
        private static bool Contains([NotNull] IEnumerable<InjectionTypeAndIndexAndSubInjectionModel> evaluationInjections, [NotNull] InjectionTypeAndIndexAndSubInjectionTemplateModel templateInjection)
        {
            return evaluationInjections.Any(e => e.InjectionType == templateInjection.InjectionType && e.Index == templateInjection.Index && e.NamedSubInjection == templateInjection.NamedSubInjection);
        }

        private static void Apply([NotNull] ISelectableInjectionsTemplate templateModel, [NotNull] EpitopeBinningAssignableInjectionsModel evaluationModel, AssignableInjectionType injectionType)
        {
            // Only the three values of the template selection are passed on, into a new model; the
            // template object itself is not handed to the evaluation.
            var selectedInjection = templateModel.SelectedInjection(injectionType);
            var epitopeBinningAssignableInjection = new InjectionTypeAndIndexAndSubInjectionModel(
                selectedInjection.InjectionType,
                selectedInjection.Index,
                selectedInjection.NamedSubInjection);

            // Wrapping the new model derives its special state: a Ligand selection becomes
            // ImmobilizedLigand on the primary antibody or antigen slot and throws
            // InvalidOperationException on the secondary antibody slot. Assign then copies model
            // and state into the evaluation's existing wrapper.
            var assignableInjection = new EpitopeBinningAssignableInjection(injectionType, epitopeBinningAssignableInjection);
            evaluationModel.AssignedInjectionEpitopeBinning(injectionType)
                .Assign(assignableInjection);
        }
    }
}
