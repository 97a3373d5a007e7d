using System.Collections.Generic;

using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.Template
{
    /// <summary>
    /// User-facing texts for template application problems, keyed by message type.
    /// </summary>
    internal static class EvaluationTemplateMessageTexts 
    {
        /// <summary>
        /// Unknown message types return an empty string rather than throwing, the same as None.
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
        /// Entries ending in a colon are prefixes; the caller is expected to append the missing
        /// names, columns or filter values after them.
        /// </summary>
        private static readonly Dictionary<EvaluationTemplateMessageType, string> Messages = new Dictionary<EvaluationTemplateMessageType, string>
        { 
            { EvaluationTemplateMessageType.None, string.Empty },
            { EvaluationTemplateMessageType.MethodNotExecuted, "The evaluation item cannot be created." }, 
            { EvaluationTemplateMessageType.NoXAffinityInjection, "The injection for X-alignment is not available." }, 
            { EvaluationTemplateMessageType.NoYAffinityInjection, "The injection for Y-alignment is not available." }, 
            { EvaluationTemplateMessageType.NoXAffinityReportPoint, "The report point for X-alignment is not available." }, 
            { EvaluationTemplateMessageType.NoYAffinityReportPoint, "The report point for Y-alignment is not available." }, 
            { EvaluationTemplateMessageType.NoResponseInjection, "The response injection is not available." }, 
            { EvaluationTemplateMessageType.NoVariableInjection, "The variable injection is not available." }, 
            { EvaluationTemplateMessageType.NoEpitopeFirstAntibodyInjection, "The first antibody injection is not available." }, 
            { EvaluationTemplateMessageType.NoEpitopeSecondAntibodyInjection, "The second antibody injection is not available." }, 
            { EvaluationTemplateMessageType.NoEpitopeAntigenInjection, "The antigen injection is not available." }, 
            { EvaluationTemplateMessageType.NoSubtractionControls, "The blank subtraction control is not available." },
            { EvaluationTemplateMessageType.SubtractionControlsCycleNotSupported, "Applying curve subtraction by cycle is not supported." },
            { EvaluationTemplateMessageType.NotAvailableColumns, "The following columns are not available:" },
            { EvaluationTemplateMessageType.NoBlankSubtraction, "Blank subtraction cannot be performed. The adjustment will be turned off." },
            { EvaluationTemplateMessageType.NoMolecularWeightAdjustment, "Molecular weight adjustment cannot be performed. The adjustment will be turned off." },
            { EvaluationTemplateMessageType.NoCaptureAdjustment, "Capture adjustment cannot be performed. The adjustment will be turned off." },
            { EvaluationTemplateMessageType.NoControlsAdjustment, "Adjustment for controls cannot be performed. The adjustment will be turned off." },
            { EvaluationTemplateMessageType.NoLeftYAxisReportPoint, "The left y-axis report point is not available." },
            { EvaluationTemplateMessageType.NoLeftYAxisColumn, "The left y-axis variable is not available." },
            { EvaluationTemplateMessageType.NoXAxisReportPoint, "The x-axis report point is not available." },
            { EvaluationTemplateMessageType.NoXAxisColumn, "The x-axis variable is not available." },
            { EvaluationTemplateMessageType.NoRightYAxisReportPoint, "The right y-axis report point is not available." },
            { EvaluationTemplateMessageType.NoRightYAxisColumn, "The right y-axis variable is not available." },
            { EvaluationTemplateMessageType.NoSolventCorrection, "Solvent correction is not available." },
            { EvaluationTemplateMessageType.NoFilterValue, "Filter not available:" },
            { EvaluationTemplateMessageType.NoFilterOption, "Filter option not available:" },
            { EvaluationTemplateMessageType.NoGroupProperty, "Grouping not available:" },
            { EvaluationTemplateMessageType.NoGroupPropertyForColorBy, "Color by option not available." },
            { EvaluationTemplateMessageType.NoGroupPropertyForShowReportPoint, "Show report point option not available." },
            { EvaluationTemplateMessageType.ExpectedRmaxNotCalculated, "Expected Rmax could not be calculated. Inspect and update Analyte (MW and Concentration) and Ligand (MW and Level) parameters." },
            { EvaluationTemplateMessageType.PredictionModelUnavailable, "Prediction model or prediction model version not available in database." },
            { EvaluationTemplateMessageType.PredictionModelFailed, "Prediction could not be performed for all compounds since the run does not contain the required information and/or data." },
        };
    }
}
