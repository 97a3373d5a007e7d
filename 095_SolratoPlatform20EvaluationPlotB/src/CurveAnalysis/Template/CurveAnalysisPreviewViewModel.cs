/*
 * Builds the preview section shown for a curve analysis setting template. The section always
 * starts with a row naming the analysis mode. PLA adds four rows: relative potency type,
 * normalization and the two fit flags. EC50 adds the first two of those, and no mode adds nothing
 * more. Enum values become display text through local switch tables, each with a fallback for
 * values it does not list.
 */
using System;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.Template
{
    public class CurveAnalysisPreviewViewModel: PropertyChangedNotifier
    {
        private CurveAnalysisSettingTemplateModel Model { get; }
        
        public CurveAnalysisPreviewViewModel(CurveAnalysisSettingTemplateModel model)
        {
            Model = model;
        }

        public PreviewSection CreateSection()
        {
            var section = new PreviewSection("Curve analysis");
            // Only the sub-model matching the mode is read, so the other sub-model is never
            // dereferenced here.
            section.Add(new PreviewRow(ToDisplayString(Model.CurveAnalysisMode)));

            if (Model.CurveAnalysisMode == CurveAnalysisMode.Pla)
                AddPlaInformation(section);

            if (Model.CurveAnalysisMode == CurveAnalysisMode.Ec50)
                AddEc50Information(section);

            return section;
        }

        private void AddPlaInformation(PreviewSection section)
        {
            section.Add(new PreviewRow("Relative potency type",
                ToDisplayString(Model.PlaModel.RelativePotencyType)));
            section.Add(new PreviewRow("Normalize", ToDisplayString(Model.PlaModel.Normalize)));
            section.Add(new PreviewRow("Common fit", Model.PlaModel.CommonFit));
            section.Add(new PreviewRow("Individual fit", Model.PlaModel.IndividualFit));
        }
        
        private void AddEc50Information(PreviewSection section)
        {
            section.Add(new PreviewRow("Relative potency type",
                ToDisplayString(Model.Ec50Model.RelativePotencyType)));
            section.Add(new PreviewRow("Normalize", ToDisplayString(Model.Ec50Model.Normalize)));
        }
        
        /// <summary>
        /// Unlisted modes fall back to the same text as None.
        /// </summary>
        private static string ToDisplayString(CurveAnalysisMode mode)
        {
            switch (mode)
            {
                case CurveAnalysisMode.None:
                    return "No";
                case CurveAnalysisMode.Pla:
                    return "PLA";
                case CurveAnalysisMode.Ec50:
                    return "EC50";
                default:
                    return "No";
            }
        }

        /// <summary>
        /// Unlisted relative potency types give an empty string rather than throwing.
        /// </summary>
        private static string ToDisplayString(RelativePotencyType type)
        {
            switch (type)
            {
                case RelativePotencyType.Factor:
                    return "Ratio";
                case RelativePotencyType.FactorPercent:
                    return "Ratio %";
                case RelativePotencyType.Logarithmic:
                    return "Logarithmic";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Unlisted normalization types likewise give an empty string.
        /// </summary>
        private static string ToDisplayString(NormalizationType type)
        {
            switch (type)
            {
                case NormalizationType.None:
                    return "None";
                case NormalizationType.Normalized:
                    return "Normalized";
                default:
                    return "";
            }
        }
    }
}
