/*
 * Maps each evaluation template message type to the sentence shown to the user. Several entries
 * take their wording from ClassifierMessageTexts, so template and classifier messages read the
 * same. EvaluationMethodMessageHandler uses GetText for prediction messages. It builds the two
 * expected Rmax types through ExpectedRmaxMessageBuilder instead, so their entries here are not
 * used on that path.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.ViewModel;
using EvManagement = Solrato.Platform20.Evaluation.EvaluationManagement;

namespace Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models
{
    /// <summary>
    /// Holds only static, read-only data, so the texts are the same for every caller.
    /// </summary>
    public static class EvaluationTemplateMessageTexts
    {
        /// <summary>
        /// Built once, when the type is first used. The borrowed ClassifierMessageTexts values are
        /// read at that moment and then stay fixed. The collection initializer calls Add, so
        /// listing one key twice throws during type initialization and makes the whole class
        /// unusable. A new message type therefore needs exactly one entry. Some texts end with a
        /// colon and name nothing themselves. None maps to an empty string.
        /// </summary>
        private static readonly Dictionary<EvaluationTemplateMessageType, string> Messages =
            new Dictionary<EvaluationTemplateMessageType, string>
            {
                { EvaluationTemplateMessageType.None, string.Empty },
                { EvaluationTemplateMessageType.EvaluationItemNotCreated, "The evaluation item cannot be created." },
                { EvaluationTemplateMessageType.XAdjustmentInjectionNotAvailable,  "The injection for X-alignment is not available." },
                { EvaluationTemplateMessageType.YAdjustmentInjectionNotAvailable, "The injection for Y-alignment is not available." },
                { EvaluationTemplateMessageType.XAdjustmentReportPointNotAvailable, "The report point for X-alignment is not available." },
                { EvaluationTemplateMessageType.YAdjustmentReportPointNotAvailable, "The report point for Y-alignment is not available." },
                { EvaluationTemplateMessageType.ResponseInjectionNotAvailable, "The response injection is not available." },
                { EvaluationTemplateMessageType.VariableInjectionNotAvailable, "The variable injection is not available." },
                { EvaluationTemplateMessageType.PrimaryAntibodyInjectionNotAvailable, "The first antibody injection is not available." },
                { EvaluationTemplateMessageType.SecondaryAntibodyInjectionNotAvailable, "The second antibody injection is not available." },
                { EvaluationTemplateMessageType.AntigenInjectionNotAvailable, "The antigen injection is not available." },
                { EvaluationTemplateMessageType.BlankSubtractionBlankNotAvailable, "The blank subtraction control is not available." },
                { EvaluationTemplateMessageType.CycleSubtractionCycleNotSupported, "Applying curve subtraction by cycle is not supported." },
                { EvaluationTemplateMessageType.ColumnsNotAvailable, "The following columns are not available:" },
                { EvaluationTemplateMessageType.BlankSubtractionAdjustmentNotAvailable, "Blank subtraction cannot be performed. The adjustment will be turned off." },
                { EvaluationTemplateMessageType.MolecularWeightAdjustmentNotAvailable, "Molecular weight adjustment cannot be performed. The adjustment will be turned off." },
                { EvaluationTemplateMessageType.CaptureAdjustmentNotAvailable, "Capture adjustment cannot be performed. The adjustment will be turned off." },
                { EvaluationTemplateMessageType.AdjustmentForControlsNotAvailable, "Adjustment for controls cannot be performed. The adjustment will be turned off." },
                { EvaluationTemplateMessageType.LeftYAxisReportPointNotAvailable, "The left y-axis report point is not available." },
                { EvaluationTemplateMessageType.LeftYAxisVariableNotAvailable, "The left y-axis variable is not available." },
                { EvaluationTemplateMessageType.XAxisReportPointNotAvailable, "The x-axis report point is not available." },
                { EvaluationTemplateMessageType.XAxisVariableNotAvailable, "The x-axis variable is not available." },
                { EvaluationTemplateMessageType.RightYAxisReportPointNotAvailable, "The right y-axis report point is not available." },
                { EvaluationTemplateMessageType.RightYAxisVariableNotAvailable, "The right y-axis variable is not available." },
                { EvaluationTemplateMessageType.SolventCorrectionNotAvailable, "Solvent correction is not available." },
                { EvaluationTemplateMessageType.FilterNotAvailable, "Filter not available:" },
                { EvaluationTemplateMessageType.FilterOptionNotAvailable, "Filter option not available:" },
                { EvaluationTemplateMessageType.GroupingNotAvailable, "Grouping not available:" },
                { EvaluationTemplateMessageType.ColorByOptionNotAvailable, "Color by option not available." },
                { EvaluationTemplateMessageType.ReportPointOptionNotAvailable, "Show report point option not available." },
                { EvaluationTemplateMessageType.ExpectedRmaxControlsNotAvailable, ClassifierMessageTexts.GetText(EvManagement.MachineLearning.Interfaces.ClassifierMessage.ExpectedRmaxControls) },
                { EvaluationTemplateMessageType.PredictionModelVersionNotAvailable, "Prediction model or prediction model version not available in database." },
                { EvaluationTemplateMessageType.NoActiveCurvesAvailable, ClassifierMessageTexts.GetText(EvManagement.MachineLearning.Interfaces.ClassifierMessage.NoActiveCurves) },
                { EvaluationTemplateMessageType.PredictionNotPerformedForAllBindingLevelScreen, ClassifierMessageTexts.GetText(EvManagement.MachineLearning.Interfaces.ClassifierMessage.PredictionNotPerformedForAllBindingLevelScreen) },
                { EvaluationTemplateMessageType.ExpectedRmaxSamplesNotAvailable, ClassifierMessageTexts.GetText(EvManagement.MachineLearning.Interfaces.ClassifierMessage.ExpectedRmaxSamples) },
                { EvaluationTemplateMessageType.PredictionModelApplicationVersionNotSupported, ClassifierMessageTexts.GetText(EvManagement.MachineLearning.Interfaces.ClassifierMessage.ApplicationVersionNotSupported) },
                { EvaluationTemplateMessageType.PredictionNotPerformedForAllAffinityScreen, ClassifierMessageTexts.GetText(EvManagement.MachineLearning.Interfaces.ClassifierMessage.PredictionNotPerformedForAllAffinityScreen) },
                { EvaluationTemplateMessageType.ReportPointsMissing, ClassifierMessageTexts.GetText(EvManagement.MachineLearning.Interfaces.ClassifierMessage.ReportPointsMissing) },
                { EvaluationTemplateMessageType.PredictionModelEmpty, ClassifierMessageTexts.GetText(EvManagement.MachineLearning.Interfaces.ClassifierMessage.ModelEmpty) },
            };

        /// <summary>
        /// Lookup never throws: a type with no entry gets an empty string, the same result as None.
        /// </summary>
        public static string GetText(EvaluationTemplateMessageType messageType)
        {
            // TryGetValue avoids the KeyNotFoundException that the indexer would raise for an
            // unmapped type.
            return Messages.TryGetValue(messageType, out string description) 
                ? description 
                : string.Empty;
        }
    }
}
