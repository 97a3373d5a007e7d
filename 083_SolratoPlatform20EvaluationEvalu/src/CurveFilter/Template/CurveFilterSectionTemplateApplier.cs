/*
 * Applies one section template to its evaluation section. It copies the expanded state, then
 * matches template items to evaluation items by key and hands each matched pair to the item
 * applier. A template item with no counterpart is reported only when it was marked included.
 * Evaluation items that the template does not mention keep their current state.
 */
using System;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Template
{
    internal static class CurveFilterSectionTemplateApplier
    {
        public static void Apply(CurveFilterSectionTemplateModel templateModel, CurveFilterSectionModel evaluationModel, IEvaluationTemplateLogger logger)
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

            // The expanded state is copied before any item is processed, so it is applied even
            // when none of the items match.
            evaluationModel.IsExpanded = templateModel.IsExpanded;

            // Items are indexed by key for lookup. ToDictionary throws ArgumentException if two
            // evaluation items share a key.
            var evaluationModels = evaluationModel.FilterSectionItems.ToDictionary(c => c.Key, c => c);
            foreach (var templateModelItem in templateModel.FilterSectionItems)
            {
                if (!evaluationModels.TryGetValue(templateModelItem.Key, out var evaluationModelItem))
                {
                    // A missing item that the template excluded does not change the selection, so
                    // it is skipped without any message.
                    if (templateModelItem.IsIncluded)
                    {
                        var typeName = CurveFilterTemplateTypes.DisplayName(templateModel);
                        // The message text is the section's display name, "=", and the key's
                        // string form; display name "X" with key "K" gives "X=K".
                        logger.Add(EvaluationTemplateMessageType.FilterOptionNotAvailable, new[] { typeName + "=" + templateModelItem.Key });
                    }

                    continue;
                }

                CurveFilterSectionItemTemplateApplier.Apply(templateModelItem, evaluationModelItem, logger);
            }
        }
    }
}
