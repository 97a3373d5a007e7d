using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.ViewModel;
using EvManagement = Solrato.Platform20.Evaluation.EvaluationManagement;

namespace Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models
{
    public static class EvaluationTemplateMessageTexts
    {
        /// <summary>
        /// Fixed user text for each message type. The Predict types reuse the classifier texts so
        /// that both paths show the same wording.
        /// </summary>
        private static readonly Dictionary<EvaluationTemplateMessageType, string> Messages =
            new Dictionary<EvaluationTemplateMessageType, string>
            {
                { EvaluationTemplateMessageType.Undefined, string.Empty },
                { EvaluationTemplateMessageType.ServiceError, "The evaluation item cannot be created." },
                { EvaluationTemplateMessageType.MissingRequiredDataXAlignment,  "The injection for X-alignment is not available." },
                { EvaluationTemplateMessageType.MissingRequiredDataYAlignment, "The injection for Y-alignment is not available." },
                { EvaluationTemplateMessageType.MissingRequiredDataReportPointXAlignment, "The report point for X-alignment is not available." },
                { EvaluationTemplateMessageType.MissingRequiredDataReportPointYAlignment, "The report point for Y-alignment is not available." },
                { EvaluationTemplateMessageType.MissingRequiredDataResponseInjection, "The response injection is not available." },
                { EvaluationTemplateMessageType.MissingRequiredDataVariableInjection, "The variable injection is not available." },
                { EvaluationTemplateMessageType.MissingRequiredDataFirstAntibodyInjection, "The first antibody injection is not available." },
                { EvaluationTemplateMessageType.MissingRequiredDataSecondAntibodyInjection, "The second antibody injection is not available." },
                { EvaluationTemplateMessageType.MissingRequiredDataAntigenInjection, "The antigen injection is not available." },
                { EvaluationTemplateMessageType.AdjustmentBlankControlMissing, "The blank subtraction control is not available." },
                { EvaluationTemplateMessageType.AdjustmentCurveSubtractionByCycle, "Applying curve subtraction by cycle is not supported." },
                { EvaluationTemplateMessageType.MissingRequiredDataColumn, "The following columns are not available:" },
                { EvaluationTemplateMessageType.AdjustmentBlankSubtractionFailure, "Blank subtraction cannot be performed. The adjustment will be turned off." },
                { EvaluationTemplateMessageType.AdjustmentMolecularWeightFailure, "Molecular weight adjustment cannot be performed. The adjustment will be turned off." },
                { EvaluationTemplateMessageType.AdjustmentCaptureFailure, "Capture adjustment cannot be performed. The adjustment will be turned off." },
                { EvaluationTemplateMessageType.AdjustmentControlFailure, "Adjustment for controls cannot be performed. The adjustment will be turned off." },
                { EvaluationTemplateMessageType.MissingRequiredDataLeftYAxisReportPoint, "The left y-axis report point is not available." },
                { EvaluationTemplateMessageType.MissingRequiredDataLeftYAxisVariable, "The left y-axis variable is not available." },
                { EvaluationTemplateMessageType.MissingRequiredDataXAxisReportPoint, "The x-axis report point is not available." },
                { EvaluationTemplateMessageType.MissingRequiredDataXAxisVariable, "The x-axis variable is not available." },
                { EvaluationTemplateMessageType.MissingRequiredDataRightYAxisReportPoint, "The right y-axis report point is not available." },
                { EvaluationTemplateMessageType.MissingRequiredDataRightYAxisVariable, "The right y-axis variable is not available." },
                { EvaluationTemplateMessageType.MissingRequiredDataSolventCorrection, "Solvent correction is not available." },
                { EvaluationTemplateMessageType.MissingRequiredDataFilter, "Filter not available:" },
                { EvaluationTemplateMessageType.MissingRequiredDataFilterOption, "Filter option not available:" },
                { EvaluationTemplateMessageType.MissingRequiredDataGrouping, "Grouping not available:" },
                { EvaluationTemplateMessageType.MissingRequiredDataColorBy, "Color by option not available." },
                { EvaluationTemplateMessageType.MissingRequiredDataShowReportPoint, "Show report point option not available." },
                { EvaluationTemplateMessageType.PredictExpectedRmaxPossibleConcentrationRangesFound, ClassifierMessageTexts.GetText(EvManagement.MachineLearning.Interfaces.ClassifierMessage.ExpectedRmaxPossibleConcentrationRangesFound) },
                { EvaluationTemplateMessageType.PredictModelMissing, "Prediction model or prediction model version not available in database." },
                { EvaluationTemplateMessageType.PredictRunContainsZeroSensorgrams, ClassifierMessageTexts.GetText(EvManagement.MachineLearning.Interfaces.ClassifierMessage.RunContainsZeroSensorgrams) },
                { EvaluationTemplateMessageType.PredictInputQualityNotAcceptable, ClassifierMessageTexts.GetText(EvManagement.MachineLearning.Interfaces.ClassifierMessage.InputQualityNotAcceptable) },
                { EvaluationTemplateMessageType.PredictExpectedRmaxPossibleConcentrationRangesIncomplete, ClassifierMessageTexts.GetText(EvManagement.MachineLearning.Interfaces.ClassifierMessage.ExpectedRmaxPossibleConcentrationRangesIncomplete) },
                { EvaluationTemplateMessageType.PredictModelNotSupported, ClassifierMessageTexts.GetText(EvManagement.MachineLearning.Interfaces.ClassifierMessage.ModelNotSupported) },
                { EvaluationTemplateMessageType.PredictPredictionFailed, ClassifierMessageTexts.GetText(EvManagement.MachineLearning.Interfaces.ClassifierMessage.PredictionFailed) },
                { EvaluationTemplateMessageType.PredictInvalidInput, ClassifierMessageTexts.GetText(EvManagement.MachineLearning.Interfaces.ClassifierMessage.InvalidInput) },
                { EvaluationTemplateMessageType.PredictInputContainsFloatingReferenceChannels, ClassifierMessageTexts.GetText(EvManagement.MachineLearning.Interfaces.ClassifierMessage.InputContainsFloatingReferenceChannels) },
            };

        /// <summary>
        /// Returns an empty string for a type that has no entry, and Undefined also maps to an
        /// empty string, so callers never get null.
        /// </summary>
        public static string GetText(EvaluationTemplateMessageType messageType)
        {
            return Messages.TryGetValue(messageType, out string description) 
                ? description 
                : string.Empty;
        }
    }
}
