/*
 * Chooses a segment brush from the injection type alone. GetSegmentColor maps the segment's
 * InjectType to a WellColor value and looks up the brush whose resource key is that value's name.
 * The curve and the list of other segments belong to the ISegmentColorProvider signature but do
 * not affect the result. One shared instance is exposed through Instance, and the private
 * constructor keeps callers from creating others.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using Solrato.Platform20.Common.Resources.Helpers;
using Solrato.Platform20.Control.ApplicationManagement.Models.Sensorgram;
using Solrato.Platform20.Control.Common.Components.Microplate;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels.Sensorgram
{
    public sealed class InjectionTypeSegmentColorProvider : ISegmentColorProvider
    {
        public static InjectionTypeSegmentColorProvider Instance { get; } = new InjectionTypeSegmentColorProvider();

        private InjectionTypeSegmentColorProvider()
        {
        }

        public Brush GetSegmentColor(CurveModel curve, InjectSegmentModel segment, IEnumerable<InjectSegmentModel> injectionsInjectSegments)
        {
            // Interpolating the enum yields its member name, so an Analyte segment looks up the
            // resource keyed "AnalyteWellColor". An unlisted type throws before any lookup.
            return ResourceFinder.GetBrush($"{GetColorForGroup(segment.InjectType)}");
        }

        private static WellColor GetColorForGroup(InjectionType injectionType)
        {
            // Several types share a brush: Dual uses the default well colour, Ligand reuses the
            // analyte colour, and both solvent correction variants map to the same colour.
            switch (injectionType)
            {
                case InjectionType.Analyte:
                    return WellColor.AnalyteWellColor;
                case InjectionType.General:
                    return WellColor.GeneralWellColor;
                case InjectionType.Capture:
                    return WellColor.CaptureWellColor;
                case InjectionType.Wash:
                    return WellColor.WashWellColor;
                case InjectionType.Enhancement:
                    return WellColor.EnhancementWellColor;
                case InjectionType.Dual:
                    return WellColor.DefaultWellColor;
                case InjectionType.Regeneration:
                    return WellColor.RegenerationWellColor;
                case InjectionType.Ligand:
                    return WellColor.AnalyteWellColor;
                case InjectionType.SingleCycleKinetics:
                    return WellColor.SingleCycleKineticsWellColor;
                case InjectionType.SolventCorrectionClassic:
                case InjectionType.SolventCorrectionStepwise:
                    return WellColor.SolventCorrectionWellColor;
                case InjectionType.CarryOverControl:
                    return WellColor.CarryOverWellColor;
                case InjectionType.Aba:
                    return WellColor.AbaSolutionWellColor;
                // A type that is not listed here, that is None, throws instead of falling back to
                // a default colour.
                default:
                    throw new ArgumentOutOfRangeException(nameof(injectionType), injectionType, null);
            }
        }
    }
}
