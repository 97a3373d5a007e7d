using System;
using System.Collections.Generic;
using System.Windows.Media;
using Solrato.Platform20.Common.Resources.Helpers;
using Solrato.Platform20.Control.ApplicationManagement.Models.Sensorgram;
using Solrato.Platform20.Control.Common.Components.Microplate;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels.Sensorgram
{
    /// <summary>
    /// Maps each injection type to a fixed well colour. It is stateless, so one shared instance is
    /// enough.
    /// </summary>
    public sealed class InjectionTypeSegmentColorProvider : ISegmentColorProvider
    {
        public static InjectionTypeSegmentColorProvider Instance { get; } = new InjectionTypeSegmentColorProvider();

        private InjectionTypeSegmentColorProvider()
        {
        }

        /// <summary>
        /// The brush resource is looked up by the name of the WellColor enum value, so every colour
        /// returned below needs a resource key with that same name.
        /// </summary>
        public Brush GetSegmentColor(CurveModel curve, InjectSegmentModel segment, IEnumerable<InjectSegmentModel> injectionsInjectSegments)
        {
            return ResourceFinder.GetBrush($"{GetColorForGroup(segment.InjectType)}");
        }

        private static WellColor GetColorForGroup(InjectionType injectionType)
        {
            // Several types share a colour: Manual, General and ReferenceInjection are orange,
            // MixAndRange and SlopeAnalysis are Green1, and MultiCycleKinetics and SpecificityTest
            // are Blue1.
            switch (injectionType)
            {
                case InjectionType.Manual:
                    return WellColor.Orange;
                case InjectionType.KineticsAndAffinity:
                    return WellColor.Green2;
                case InjectionType.General:
                    return WellColor.Orange;
                case InjectionType.LongContactTime:
                    return WellColor.Blue2;
                case InjectionType.Extended:
                    return WellColor.Red;
                case InjectionType.MixAndRange:
                    return WellColor.Green1;
                case InjectionType.SlopeAnalysis:
                    return WellColor.Green1;
                case InjectionType.Capture:
                    return WellColor.Purple;
                case InjectionType.ExtraWash:
                    return WellColor.Red2;
                case InjectionType.Enhancement:
                    return WellColor.Gray;
                case InjectionType.Dual:
                    return WellColor.Brown;
                case InjectionType.MultiCycleKinetics:
                    return WellColor.Blue1;
                case InjectionType.ReferenceInjection:
                    return WellColor.Orange;
                case InjectionType.SpecificityTest:
                    return WellColor.Blue1;
                case InjectionType.Regeneration:
                    return WellColor.Yellow;
                // A type that is not listed here, for example MTP, throws instead of falling back
                // to a default colour.
                default:
                    throw new ArgumentOutOfRangeException(nameof(injectionType), injectionType, null);
            }
        }
    }
}
