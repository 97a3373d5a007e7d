/*
 * Applies a saved curve subtraction template to an evaluation's curve subtraction model and
 * reports whether the template's mode could be used as it is. The cycle selection is reset to the
 * first available choice, and only then is the mode set. Any case that cannot be honoured falls
 * back to NoSubtraction and logs a message.
 */
using System;
using System.Linq;

using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.BlankDefinitionFinding;
using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.Models.Template
{
    public static class CurveSubtractionTemplateApplier
    {
        public static bool Apply(CurveSubtractionTemplateModel templateModel, 
            CurveSubtractionModel evaluationModel,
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

            // Runs before the mode switch for every template, so the cycle selection is reset even
            // when the template does not use cycle subtraction.
            SetSelectedSubtractionCycleKeyToDefault(evaluationModel);

            switch (templateModel.CurveSubtractionMode)
            {
                case CurveSubtractionMode.NoSubtraction:
                    evaluationModel.CurveSubtractionMode = CurveSubtractionMode.NoSubtraction;
                    return true;
                case CurveSubtractionMode.SubtractBlankDefinition:
                    // The type keys of the evaluation's blank definition choices are passed to the
                    // blank settings applier. When it returns false, the mode falls back to
                    // NoSubtraction and BlankSubtractionBlankNotAvailable is logged.
                    var blankDefinitionTypes = evaluationModel.BlankSubtractionModel.BlankDefinitionChoiceModels
                        .Select(c => c.BlankDefinitionTypeKey)
                        .ToList();
                    bool applyHasResult = BlankSubtractionSettingsTemplateApplier.Apply(
                        templateModel.BlankSubtractionSettings,
                        evaluationModel.BlankSubtractionSettings,
                        blankDefinitionTypes,
                        logger);
                    if (applyHasResult)
                    {
                        evaluationModel.CurveSubtractionMode = CurveSubtractionMode.SubtractBlankDefinition;
                        return true;
                    }
                    evaluationModel.CurveSubtractionMode = CurveSubtractionMode.NoSubtraction;
                    logger.Add(EvaluationTemplateMessageType.BlankSubtractionBlankNotAvailable);
                    break;
                case CurveSubtractionMode.SubtractCycle:
                    evaluationModel.CurveSubtractionMode = CurveSubtractionMode.NoSubtraction;
                    logger.Add(EvaluationTemplateMessageType.CycleSubtractionCycleNotSupported);
                    break;
            }
            
            // Reached by the fallback cases and by any mode value with no case, which leaves the
            // evaluation's mode unchanged.
            return false;
        }

        /// <summary>
        /// Reading CycleChoiceModels builds the choice list if needed; with no choices the key
        /// becomes null.
        /// </summary>
        private static void SetSelectedSubtractionCycleKeyToDefault(CurveSubtractionModel evaluationModel)
        {
            evaluationModel.CycleSubtractionModel.SelectedSubtractionCycleKey = evaluationModel.CycleSubtractionModel
                .CycleChoiceModels.FirstOrDefault()
                ?.CycleKey;
        }
    }
}
