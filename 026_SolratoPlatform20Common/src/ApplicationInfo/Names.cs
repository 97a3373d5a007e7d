namespace Solrato.Platform20.Common.ApplicationInfo
{
    /// <summary>
    /// <para>Contains strings with names of the processes and their files</para>
    /// </summary>
    public sealed class Names
    {
        public const string ControlProcessName = "Solrato.Insight.Control";
        public const string EvaluationProcessName = "Solrato.Insight.Evaluation";
        public const string ControlFileName = "Solrato.Insight.Control.exe";
        public const string EvaluationFileName = "Solrato.Insight.Evaluation.exe";
    }
}
