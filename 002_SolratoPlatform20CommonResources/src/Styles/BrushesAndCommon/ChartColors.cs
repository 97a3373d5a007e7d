/*
 * Maps each ChartColor member to a WPF colour and hands out frozen brushes for chart drawing.
 * GetColor tries four sources in turn: the sixteen curve members index CurvePalette, the Primary
 * and Tertiary ranges are blended between two end colours, members listed in Palette use their hex
 * code, and any other member has its name, without "Brush", parsed as a WPF colour name.
 * GetBrushFromColor wraps the result in a frozen SolidColorBrush, and the static brush properties
 * are built that way once, when the class is first used. Curve colours are handed out by index
 * through CurveColors, which wraps round after the last entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon
{
    /// <summary>
    /// Colours of the chart palette. The colours are held in code, not in XAML resources, so they
    /// also resolve without a running WPF application (server-side exports).
    /// </summary>
    public static class ChartColors
    {
        /// <summary>
        /// GetColor reads this at offset chartColor - Curve1, and CurveColors takes its length as
        /// the curve count, so an added entry stays unreachable from GetColor unless Curve16 moves
        /// with it.
        /// </summary>
        private static readonly string[] CurvePalette =
        {
            "#1F77B4", "#FF7F0E", "#2CA02C", "#D62728", "#9467BD", "#8C564B", "#E377C2", "#7F7F7F",
            "#BCBD22", "#17BECF", "#393B79", "#AD494A", "#637939", "#E7BA52", "#7B4173", "#3182BD"
        };

        /// <summary>
        /// Members that are neither curve colours, palette steps nor WPF colour names (after
        /// dropping a "Brush" suffix).
        /// </summary>
        private static readonly Dictionary<ChartColor, string> Palette = new Dictionary<ChartColor, string>
        {
            [ChartColor.None] = "#00000000",
            [ChartColor.ElementLineBrush] = "#B4B4B4",
            [ChartColor.TextPrimaryOverLightDisabledBrush] = "#9E9E9E",
            [ChartColor.TextPrimaryOverLightBrush] = "#212121",
            [ChartColor.RmaxExpected] = "#808080",
            [ChartColor.ElementFocusedBrush] = "#0078D7",
            [ChartColor.CurveExtension1] = "#000080",
            [ChartColor.CurveExtension2] = "#800000",
            [ChartColor.ControlTypePositive] = "#2CA02C",
            [ChartColor.ControlTypeNegative] = "#D62728",
            [ChartColor.ControlTypeBlank] = "#7F7F7F",
            [ChartColor.ControlTypeNone] = "#1F77B4",
            [ChartColor.CurveTypeReference] = "#7F7F7F",
            [ChartColor.CurveTypeActive] = "#1F77B4",
            [ChartColor.CurveTypeReferenceSubtracted] = "#2CA02C",
            [ChartColor.CurveTypeCorrected] = "#FF7F0E",
            [ChartColor.CyclePurposeConditioning] = "#9467BD",
            [ChartColor.CyclePurposeAnalysis] = "#1F77B4",
            [ChartColor.CyclePurposeStartup] = "#7F7F7F",
            [ChartColor.CyclePurposeSolventCorrection] = "#FF7F0E",
            [ChartColor.CyclePurposeGeneral] = "#17BECF",
            [ChartColor.BindingBehaviourMarkerNone] = "#7F7F7F",
            [ChartColor.BindingBehaviourMarkerMultiple] = "#9467BD",
            [ChartColor.BindingBehaviourMarkerRLargerThanRmax] = "#D62728",
            [ChartColor.BindingBehaviourMarkerSlope] = "#FF7F0E",
            [ChartColor.BindingBehaviourMarkerSlowDissociation] = "#17BECF",
            [ChartColor.MarkerNone] = "#00000000",
            [ChartColor.MimeraGreenBrush] = "#00A651",
            [ChartColor.MimeraDarkBlueBrush] = "#003B5C",
            [ChartColor.BinderPredictionGood] = "#2CA02C",
            [ChartColor.BinderPredictionPoor] = "#D62728",
            [ChartColor.BinderPredictionUncertain] = "#FF7F0E",
            [ChartColor.BinderPredictionNa] = "#7F7F7F",
            [ChartColor.BinderPredictionBelowCutOff] = "#BDBDBD",
            [ChartColor.AcceptedBoundaries] = "#2CA02C",
            [ChartColor.RejectedBoundaries] = "#D62728",
            [ChartColor.DarkBorderlineBoundaries] = "#FF7F0E",
            [ChartColor.LightBorderlineBoundaries] = "#FFBB78",
            [ChartColor.UnclassifiedBoundaries] = "#7F7F7F",
            [ChartColor.Annotation1] = "#1F77B4",
            [ChartColor.Annotation2] = "#FF7F0E",
            [ChartColor.Annotation3] = "#2CA02C",
            [ChartColor.Annotation5] = "#9467BD",
            [ChartColor.LightForestGreen] = "#6FBF73",
            [ChartColor.LightGrey] = "#D3D3D3",
            [ChartColor.Flow_RI_FC1] = "#C8C8C8",
            [ChartColor.Flow_RIV_FC1] = "#D62728",
            [ChartColor.Response_R1_FC1] = "#1F77B4",
            [ChartColor.KdFilter_ColorFilling] = "#C6DBEF",
            [ChartColor.KdFilter_ColorRim] = "#6BAED6",
            [ChartColor.N01] = "#212121",
            [ChartColor.N06] = "#9E9E9E",
            [ChartColor.PassiveControl] = "#8C564B",
            [ChartColor.ReferenceCurve] = "#7F7F7F",
            [ChartColor.ReportPointColor] = "#1F3A93",
            [ChartColor.ReportPointLine] = "#1F3A93",
            [ChartColor.SPREngineICA] = "#E377C2",
            [ChartColor.ToneJade] = "#00A86B",
            [ChartColor.ToneRaspberry] = "#C72C48",
            [ChartColor.ToneSand] = "#C2B280",
            [ChartColor.ToneWarning] = "#F5A623",
        };

        /// <summary>
        /// Static initializers run in text order, so CurvePalette and Palette are already set when
        /// these brushes are built; a brush property moved above Palette would find it null and
        /// fail the type initializer. DarkGray has no Palette entry and resolves by its name.
        /// </summary>
        public static SolidColorBrush ReferenceLine { get; } = GetBrushFromColor(ChartColor.DarkGray);

        public static SolidColorBrush ReferenceLineBlack { get; } = GetBrushFromColor(ChartColor.Black);

        public static SolidColorBrush ReferenceLineMimeraGreen { get; } = GetBrushFromColor(ChartColor.MimeraGreenBrush);

        public static SolidColorBrush Selected { get; } = GetBrushFromColor(ChartColor.ElementFocusedBrush);

        public static SolidColorBrush ReportPointMarker { get; } = GetBrushFromColor(ChartColor.ReportPointColor);

        /// <summary>
        /// Green, Purple and Red are not in Palette either, so they also resolve through their WPF
        /// names.
        /// </summary>
        public static SolidColorBrush InjectionMarker { get; } = GetBrushFromColor(ChartColor.Green);

        public static SolidColorBrush CycleEventMarker { get; } = GetBrushFromColor(ChartColor.Purple);

        public static SolidColorBrush DipWarningCurve { get; } = GetBrushFromColor(ChartColor.ToneWarning);

        public static SolidColorBrush DipWarningCurveInServiceMode { get; } = GetBrushFromColor(ChartColor.Red);

        /// <summary>
        /// Same member as CurveColors[0] and CurveColorByIndex(0).
        /// </summary>
        public static ChartColor Curve1Color => ChartColor.Curve1;

        /// <summary>
        /// Curve1 to Curve16, in order.
        /// </summary>
        public static IReadOnlyList<ChartColor> CurveColors { get; } =
            Enumerable.Range(0, CurvePalette.Length).Select(i => ChartColor.Curve1 + i).ToList();

        /// <summary>
        /// The highest curve colour index; larger indices wrap around.
        /// </summary>
        public static int MaxCurveColors()
        {
            // 15 with the sixteen-entry palette, so the valid indices run from 0 to this value.
            return CurveColors.Count - 1;
        }

        /// <summary>
        /// Index 0 is Curve1; an index past Curve16 starts again at Curve1, e.g. 17 gives Curve2.
        /// </summary>
        public static ChartColor CurveColorByIndex(int index)
        {
            // The remainder keeps the sign of index, so -1 stays -1 and the list lookup throws;
            // index must be zero or more.
            return CurveColors[index % CurveColors.Count];
        }

        /// <summary>
        /// True when both members stand for the same colour, e.g. Channel1 and Curve1.
        /// </summary>
        public static bool EqualColors(ChartColor first, ChartColor second)
        {
            // Compares the resolved Color values, alpha included, so members sharing a hex code,
            // such as ControlTypePositive and Annotation3, count as equal; a member whose name
            // can't be parsed makes this throw.
            return GetColor(first) == GetColor(second);
        }

        /// <summary>
        /// A new frozen brush, so it can be used from any thread.
        /// </summary>
        public static SolidColorBrush GetBrushFromColor(ChartColor chartColor)
        {
            var brush = new SolidColorBrush(GetColor(chartColor));
            // A frozen brush is read-only, so changing the Color of one of the shared static
            // brushes throws instead of altering every chart that uses it.
            brush.Freeze();
            return brush;
        }

        /// <summary>
        /// A range match is returned before Palette is consulted, so a Palette entry for a curve,
        /// Primary or Tertiary member would never be used.
        /// </summary>
        private static Color GetColor(ChartColor chartColor)
        {
            if (chartColor >= ChartColor.Curve1 && chartColor <= ChartColor.Curve16)
            {
                // Curve3 gives offset 2, the third entry.
                return Parse(CurvePalette[chartColor - ChartColor.Curve1]);
            }

            // Primary000 to Primary010 run from light to dark blue, Tertiary000 to Tertiary007
            // from light to dark green.
            if (chartColor >= ChartColor.Primary000 && chartColor <= ChartColor.Primary010)
            {
                // share runs from 0.0 for Primary000 to 1.0 for Primary010 in steps of 0.1, e.g.
                // Primary004 gives 0.4; this relies on the eleven members being consecutive.
                return Blend(Parse("#E3F2FD"), Parse("#0D47A1"), (chartColor - ChartColor.Primary000) / 10.0);
            }

            if (chartColor >= ChartColor.Tertiary000 && chartColor <= ChartColor.Tertiary007)
            {
                // Eight members give seven steps, so Tertiary007 has share 1.0 and lands exactly
                // on the second colour.
                return Blend(Parse("#E8F5E9"), Parse("#1B5E20"), (chartColor - ChartColor.Tertiary000) / 7.0);
            }

            // Replace removes every "Brush" in the name, not only a trailing one; a DarkGrayBrush
            // member would parse as "DarkGray", and a name the converter does not know makes it
            // throw.
            return Palette.TryGetValue(chartColor, out var hex)
                ? Parse(hex)
                : Parse(chartColor.ToString().Replace("Brush", string.Empty));
        }

        private static Color Parse(string color)
        {
            // Takes "#RRGGBB", "#AARRGGBB" or a colour name; six-digit codes get full alpha, and
            // "#00000000" yields a fully transparent colour.
            return (Color)ColorConverter.ConvertFromString(color);
        }

        private static Color Blend(Color from, Color to, double share)
        {
            // Each channel moves share of the way from one colour to the other and is rounded,
            // e.g. R 200 towards 100 at share 0.3 gives 170; FromRgb sets alpha to 255, and a
            // share between 0 and 1 keeps each channel within 0 to 255.
            return Color.FromRgb(
                (byte)Math.Round(from.R + ((to.R - from.R) * share)),
                (byte)Math.Round(from.G + ((to.G - from.G) * share)),
                (byte)Math.Round(from.B + ((to.B - from.B) * share)));
        }
    }
}
