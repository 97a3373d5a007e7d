namespace Solrato.Platform20.Evaluation.Models
{
    internal static class ApplicationName
    {
        internal const string ProductPrefix = "Solrato Insight ";
        internal const string SoftwareName = "Evaluation Software";
        /// <summary>
        /// Evaluates to "Solrato Insight Evaluation Software". The prefix ends in a space so the
        /// two parts join with one space.
        /// </summary>
        internal const string ProductName = ProductPrefix + SoftwareName;
        internal const string MastHeadName = "Insight Evaluation Software";
    }
}
