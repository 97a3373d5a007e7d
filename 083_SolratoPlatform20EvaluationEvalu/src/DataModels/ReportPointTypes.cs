/*
 * Maps report point type names to injection types and picks binding and stability report point
 * names for an injection. The names are string constants that are also keys in a private
 * dictionary, so GetInjectionType does an exact, case-sensitive lookup on them. The Get...Name
 * methods go the other way: they switch on the injection type and, for Dual binding points, also
 * on the sub-injection index. They return null for types that have no such point.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    using System;
    using System.Collections.Generic;

    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;

    public static class ReportPointTypes
    {
        /// <summary>
        /// Each of the 33 entries ties one report point name to its injection type. The dictionary
        /// uses the default string comparer, so a name that differs in case or spacing does not
        /// match.
        /// </summary>
        private static readonly Dictionary<string, InjectionDataModelType> ReportPointTypeToInjectionTypeMap =
            new Dictionary<string, InjectionDataModelType>
            {
                { ReportPointAnalyteBaseline, InjectionDataModelType.Analyte },
                { ReportPointAnalyteBindingEarly, InjectionDataModelType.Analyte },
                { ReportPointAnalyteBindingLate, InjectionDataModelType.Analyte },
                { ReportPointAnalyteStabilityEarly, InjectionDataModelType.Analyte },
                { ReportPointAnalyteStabilityLate, InjectionDataModelType.Analyte },
                { ReportPointGeneralBaseline, InjectionDataModelType.General },
                { ReportPointGeneralBindingEarly, InjectionDataModelType.General },
                { ReportPointGeneralBindingLate, InjectionDataModelType.General },
                { ReportPointGeneralStabilityEarly, InjectionDataModelType.General },
                { ReportPointGeneralStabilityLate, InjectionDataModelType.General },
                { ReportPointSingleCycleKineticsBaseline, InjectionDataModelType.SingleCycleKinetics },
                { ReportPointSingleCycleKineticsBindingEarly, InjectionDataModelType.SingleCycleKinetics },
                { ReportPointSingleCycleKineticsBindingLate, InjectionDataModelType.SingleCycleKinetics },
                { ReportPointSingleCycleKineticsStabilityEarly, InjectionDataModelType.SingleCycleKinetics },
                { ReportPointSingleCycleKineticsStabilityLate, InjectionDataModelType.SingleCycleKinetics },
                { ReportPointAbaBaseline, InjectionDataModelType.Aba },
                { ReportPointAbaBindingEarly, InjectionDataModelType.Aba },
                { ReportPointAbaBindingLate, InjectionDataModelType.Aba },
                { ReportPointAbaStabilityEarly, InjectionDataModelType.Aba },
                { ReportPointAbaStabilityLate, InjectionDataModelType.Aba },
                { ReportPointDualBaseline, InjectionDataModelType.Dual },
                { ReportPointDualABindingEarly, InjectionDataModelType.Dual },
                { ReportPointDualABindingLate, InjectionDataModelType.Dual },
                { ReportPointDualBBindingEarly, InjectionDataModelType.Dual },
                { ReportPointDualBBindingLate, InjectionDataModelType.Dual },
                { ReportPointDualStabilityEarly, InjectionDataModelType.Dual },
                { ReportPointDualStabilityLate, InjectionDataModelType.Dual },
                { ReportPointCaptureBaseline, InjectionDataModelType.Capture },
                { ReportPointCaptureLevel, InjectionDataModelType.Capture },
                { ReportPointEnhancementBaseline, InjectionDataModelType.Enhancement },
                { ReportPointEnhancementLevel, InjectionDataModelType.Enhancement },
                { ReportPointRegenerationBaseline, InjectionDataModelType.Regeneration },
                { ReportPointRegenerationLevel, InjectionDataModelType.Regeneration }
            };

        /// <summary>
        /// These strings are both the dictionary keys and the values the Get...Name methods return,
        /// so changing one changes both. Because they are const, they are fixed at compile time,
        /// which is why the static dictionary above can use them although it is declared first.
        /// Assemblies compiled against these constants keep the old text until they are recompiled.
        /// </summary>
        public const string ReportPointAnalyteBaseline = "Analyte baseline";
        public const string ReportPointAnalyteBindingEarly = "Analyte binding early";
        public const string ReportPointAnalyteBindingLate = "Analyte binding late";
        public const string ReportPointAnalyteStabilityEarly = "Analyte stability early";
        public const string ReportPointAnalyteStabilityLate = "Analyte stability late";

        public const string ReportPointGeneralBaseline = "General baseline";
        public const string ReportPointGeneralBindingEarly = "General binding early";
        public const string ReportPointGeneralBindingLate = "General binding late";
        public const string ReportPointGeneralStabilityEarly = "General stability early";
        public const string ReportPointGeneralStabilityLate = "General stability late";

        public const string ReportPointSingleCycleKineticsBaseline = "SCK baseline";
        public const string ReportPointSingleCycleKineticsBindingEarly = "SCK binding early";
        public const string ReportPointSingleCycleKineticsBindingLate = "SCK binding late";
        public const string ReportPointSingleCycleKineticsStabilityEarly = "SCK stability early";
        public const string ReportPointSingleCycleKineticsStabilityLate = "SCK stability late";

        public const string ReportPointAbaBaseline = "A-B-A baseline";
        public const string ReportPointAbaBindingEarly = "A-B-A binding early";
        public const string ReportPointAbaBindingLate = "A-B-A binding late";
        public const string ReportPointAbaStabilityEarly = "A-B-A stability early";
        public const string ReportPointAbaStabilityLate = "A-B-A stability late";

        public const string ReportPointDualBaseline = "Dual baseline";
        /// <summary>
        /// Dual has separate A and B binding names but shares one baseline and one stability pair
        /// across both sub-injections.
        /// </summary>
        public const string ReportPointDualABindingEarly = "Dual A binding early";
        public const string ReportPointDualABindingLate = "Dual A binding late";
        public const string ReportPointDualBBindingEarly = "Dual B binding early";
        public const string ReportPointDualBBindingLate = "Dual B binding late";
        public const string ReportPointDualStabilityEarly = "Dual stability early";
        public const string ReportPointDualStabilityLate = "Dual stability late";

        public const string ReportPointCaptureBaseline = "Capture baseline";
        public const string ReportPointCaptureLevel = "Capture level";

        public const string ReportPointEnhancementBaseline = "Enhancement baseline";
        public const string ReportPointEnhancementLevel = "Enhancement level";

        public const string ReportPointRegenerationBaseline = "Regeneration baseline";
        public const string ReportPointRegenerationLevel = "Regeneration level";

        /// <summary>
        /// The solvent names have no entry in the map, so GetInjectionType throws
        /// KeyNotFoundException for them.
        /// </summary>
        public const string ReportPointSolventCorrectionBaseline = "Solvent baseline";

        public const string ReportPointSolventCorrection = "Solvent level";

        /// <summary>
        /// Uses the dictionary indexer, so an unknown name throws KeyNotFoundException and a null
        /// name throws ArgumentNullException instead of returning a default. For example, "SCK
        /// binding late" yields SingleCycleKinetics.
        /// </summary>
        public static InjectionDataModelType GetInjectionType(string reportPointType)
        {
            return ReportPointTypeToInjectionTypeMap[reportPointType];
        }

        /// <summary>
        /// Reads InjectionType from the model, so a null argument throws NullReferenceException.
        /// For example, an Aba injection yields "A-B-A binding early".
        /// </summary>
        public static string GetBindingEarlyName(
            InjectionTypeAndIndexAndSubIndexModel injectionTypeAndIndexAndSubIndex)
        {
            switch (injectionTypeAndIndexAndSubIndex.InjectionType)
            {
                case InjectionDataModelType.Analyte:
                    return ReportPointAnalyteBindingEarly;
                case InjectionDataModelType.SingleCycleKinetics:
                    return ReportPointSingleCycleKineticsBindingEarly;
                case InjectionDataModelType.Aba:
                    return ReportPointAbaBindingEarly;
                case InjectionDataModelType.Dual:
                    // Dual is the only type whose name depends on the sub-injection. The index is
                    // compared with what ToSubInjection returns for A and then for B, and any
                    // other index throws ArgumentOutOfRangeException rather than returning null.
                    if (injectionTypeAndIndexAndSubIndex.SubInjectionIndex == NamedSubInjectionType.A.ToSubInjection()) return ReportPointDualABindingEarly;
                    else if (injectionTypeAndIndexAndSubIndex.SubInjectionIndex == NamedSubInjectionType.B.ToSubInjection()) return ReportPointDualBBindingEarly;
                    else throw new ArgumentOutOfRangeException(nameof(injectionTypeAndIndexAndSubIndex), "Unallowed sub injection index for Dual.");
                // General, Capture, Enhancement, Regeneration and any other type without a case
                // return null, so callers must be ready for a null name.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Same switch as GetBindingEarlyName but with the late names. Dual sub-injection A gives
        /// "Dual A binding late", B gives "Dual B binding late", any other index throws, and types
        /// without a case give null.
        /// </summary>
        public static string GetBindingLateName(
            InjectionTypeAndIndexAndSubIndexModel injectionTypeAndIndexAndSubIndex)
        {
            switch (injectionTypeAndIndexAndSubIndex.InjectionType)
            {
                case InjectionDataModelType.Analyte:
                    return ReportPointAnalyteBindingLate;
                case InjectionDataModelType.SingleCycleKinetics:
                    return ReportPointSingleCycleKineticsBindingLate;
                case InjectionDataModelType.Aba:
                    return ReportPointAbaBindingLate;
                case InjectionDataModelType.Dual:
                    if (injectionTypeAndIndexAndSubIndex.SubInjectionIndex == NamedSubInjectionType.A.ToSubInjection()) return ReportPointDualABindingLate;
                    else if (injectionTypeAndIndexAndSubIndex.SubInjectionIndex == NamedSubInjectionType.B.ToSubInjection()) return ReportPointDualBBindingLate;
                    else throw new ArgumentOutOfRangeException(nameof(injectionTypeAndIndexAndSubIndex), "Unallowed sub injection index for Dual.");
                default:
                    return null;
            }
        }

        /// <summary>
        /// Takes the injection type directly rather than the sub-index model, because stability
        /// names do not split by sub-injection: both Dual sub-injections share "Dual stability
        /// early".
        /// </summary>
        public static string GetStabilityEarlyName(InjectionDataModelType injectionType)
        {
            switch (injectionType)
            {
                case InjectionDataModelType.Analyte:
                    return ReportPointAnalyteStabilityEarly;
                case InjectionDataModelType.SingleCycleKinetics:
                    return ReportPointSingleCycleKineticsStabilityEarly;
                case InjectionDataModelType.Aba:
                    return ReportPointAbaStabilityEarly;
                case InjectionDataModelType.Dual:
                    return ReportPointDualStabilityEarly;
                default:
                    // Types without a stability point, including General, Capture, Enhancement and
                    // Regeneration, return null.
                    return null;
            }
        }
    }
}
