namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CutoffRanking
{
    /// <summary>
    /// Limits of the ranking name and value fields. Nothing in the code states them; the name
    /// limit follows the 35-character names of the method builder and the value range the
    /// whole-number weight range of the evaluation properties.
    /// </summary>
    internal static class ModelConstants
    {
        public const int SampleFieldNameCharacterLimit = 35;
        public const int MinSampleFieldValue = 1;
        public const int MaxSampleFieldValue = 999999999;
    }
}
