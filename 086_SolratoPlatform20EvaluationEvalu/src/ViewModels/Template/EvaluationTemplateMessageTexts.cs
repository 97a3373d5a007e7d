/*
 * Looks up the user-facing text for each evaluation template message type. A type with no entry
 * yields an empty string, which is the same result as None.
 */
using System.Collections.Generic;

using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.Template
{
    /// <summary>
    /// The table is fixed at type initialization and is only read afterwards.
    /// </summary>
    internal static class EvaluationTemplateMessageTexts 
    {
        /// <summary>
        /// TryGetValue avoids a KeyNotFoundException, so a type that has no entry is returned as an
        /// empty string rather than failing.
        /// </summary>
        public static string GetText(EvaluationTemplateMessageType messageType)
        {
            if (!Messages.TryGetValue(messageType, out var text))
            {
                return string.Empty;
            }
            return text;
        }

        /// <summary>
        /// Because this is a static initializer, a duplicate key would make Add throw when the type
        /// is first used. Texts that end in a colon, such as the one for columns, filters or
        /// grouping, name nothing by themselves, so on their own they are incomplete.
        /// </summary>
        private static readonly Dictionary<EvaluationTemplateMessageType, string> Messages = new Dictionary<EvaluationTemplateMessageType, string>
        { 
            { EvaluationTemplateMessageType.None, string.Empty },
            { EvaluationTemplateMessageType.EvaluationItemNotCreated, "The evaluation item cannot be created." }, 
            { EvaluationTemplateMessageType.XAdjustmentInjectionNotAvailable, "The injection for X-alignment is not available." }, 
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
            { EvaluationTemplateMessageType.ExpectedRmaxNotAvailable, "Expected Rmax could not be calculated. Inspect and update Analyte (MW and Concentration) and Ligand (MW and Level) parameters." },
            { EvaluationTemplateMessageType.PredictionModelVersionNotAvailable, "Prediction model or prediction model version not available in database." },
            { EvaluationTemplateMessageType.PredictionNotPerformedForAll, "Prediction could not be performed for all compounds since the run does not contain the required information and/or data." },
        };
    }
}
