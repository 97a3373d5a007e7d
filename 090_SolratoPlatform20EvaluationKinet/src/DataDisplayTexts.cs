/*
 * Holds chart option labels as public static fields; being neither const nor readonly, they can be
 * reassigned at run time.
 */
using System.Runtime.ExceptionServices;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    internal static class DataDisplayTexts
    {
        public static string ShowKdLineText = "Show line(s) for KD";
        public static string ExtrapolateCurvesText = "Extrapolate curves";
        public static string ShowGuidingCurvesText = "Show guiding curves";
    }
}
