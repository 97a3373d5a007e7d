/*
 * Holds the fixed string keys for an immobilization chemistry document: its root, the assay step
 * and command template collections, and the per-command settings. It also nests an enum listing
 * the kinds of assay step command.
 */
namespace Solrato.Platform20.Control.Configuration.ImmobilizationChemistryParsing
{
    internal static class ElementKeys
    {
        internal const string ImmobilizationChemistry = "immobilizationChemistry";
        internal const string AssayStepTemplates = "assayStepTemplates";
        internal const string AssayStepTemplate = "assayStepTemplate";
        /// <summary>
        /// Same text as CommandName, and AssayStepType shares "type" with CommandType, so only the
        /// element being read tells the two apart.
        /// </summary>
        internal const string AssayStepName = "name";
        internal const string AssayStepType = "type";
        internal const string CommandTemplates = "commandTemplates";
        internal const string CommandTemplate = "commandTemplate";
        internal const string CommandName = "name";
        internal const string CommandType = "type";
        internal const string RunOrder = "runOrder";
        internal const string Solution = "solution";
        internal const string Comment = "comment";
        internal const string ContactTime = "contactTime";
        internal const string FlowRate = "flowRate";
        internal const string IsMix = "isMix";
        internal const string MixPercent = "mixPercent";
        internal const string MixWithSolution = "mixWithSolution";
        internal const string TargetLevel = "targetLevel";
        /// <summary>
        /// The value's casing, "baseLine", differs from the constant's name, so match the value
        /// exactly.
        /// </summary>
        internal const string BaselineReportPoint = "baseLineReportPoint";
        internal const string SupportsAlternativePath = "supportsAlternativePath";
        

        /// <summary>
        /// Members take the numbers 0 to 4 in declaration order, so reordering them changes their
        /// numeric values.
        /// </summary>
        internal enum AssayStepCommandType
        {
            Inject,
            LigandInject,
            Wash,
            LigandAimForInject,
            LigandTestInjection
        }
    }
}
