/*
 * Builds tooltip text for kinetic curves by appending subtraction details to the shared curve
 * tooltip text. A curve whose subtraction curves are missing gets a "Not subtracted" line.
 * Otherwise each subtraction curve gets its own line under a single "Blanks" header. Blank curves
 * get the plain shared tooltip only.
 */
using System.Globalization;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public class KinCurveTooltip
    {
        public CurveTooltip CurveTooltip { get; }

        public KinCurveTooltip(CurveTooltip curveTooltip)
        {
            CurveTooltip = curveTooltip;
        }

        public static KinCurveTooltip Create(ICurveTooltipInjectionDataProvider curveTooltipInjectionDataProvider)
        {
            return new KinCurveTooltip(new CurveTooltip(curveTooltipInjectionDataProvider));
        }

        public string CreateTooltip(KinCurveModel curve)
        {
            if (curve.KinCurveSubtraction.SubtractionCurveRelationships.IsMissingSubtractionCurves)
            {
                return CurveTooltip.CreateTooltip(curve) + "\nNot subtracted";
            }
            else
            {
                var subtractionCurveInfo = string.Empty;
                // The header is added only before the first blank, so it appears once. Each blank
                // then adds a line such as "\n Cycle 5  [RunNumber 2, Cy 5, Ch …, …]", with the
                // cycle number repeated both before and inside the brackets, and numbers formatted
                // in the current culture.
                foreach (var c in curve.KinCurveSubtraction.SubtractionCurveRelationships.SubtractionCurves)
                {
                    if (string.IsNullOrEmpty(subtractionCurveInfo))
                    {
                        subtractionCurveInfo = "\n----- Blanks: -----";
                    }
                    var curveInfo = string.Format(CultureInfo.CurrentCulture, "[RunNumber {0}, Cy {1}, Ch {2}, {3}]",
                        c.CurveOrigin.RunNumber, c.CurveOrigin.CycleNumber, c.CurveOrigin.FlowChannel, c.CurveOrigin.SensorgramType);
                    subtractionCurveInfo += "\n Cycle " + c.CurveOrigin.CycleNumber.ToString(CultureInfo.CurrentCulture) + "  " + curveInfo;
                }

                if (!string.IsNullOrEmpty(subtractionCurveInfo))
                {
                    return CurveTooltip.CreateTooltip(curve) + subtractionCurveInfo;
                }

                // With no subtraction curves listed and none missing, the tooltip has no
                // subtraction section at all.
                return CurveTooltip.CreateTooltip(curve);
            }
        }

        public string CreateTooltipForBlankCurve(ICurveModel curve)
        {
            return CurveTooltip.CreateTooltip(curve);
        }
    }
}
