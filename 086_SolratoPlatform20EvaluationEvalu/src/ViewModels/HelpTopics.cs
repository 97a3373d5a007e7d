/*
 * Resolves the help page name of each evaluation workspace tool once, when the type is
 * initialized, by asking an EvaluationHelpContext for its page under the Evaluation content type.
 * HelpTopicContext goes the other way: it wraps an already resolved name so that it can be passed
 * wherever an IHelpContext is expected.
 */
using Solrato.Platform20.Common.Help;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels
{
    /// <summary>
    /// Help page names of the evaluation workspace tools, taken from the evaluation help pages.
    /// </summary>
    internal static class HelpTopics
    {
        /// <summary>
        /// Static readonly fields are initialized in textual order on the first use of the class.
        /// An exception thrown in Page here surfaces as a TypeInitializationException on that
        /// access and on any later one.
        /// </summary>
        public static readonly string HelpTopicEvaluation = Page(HelpPages.EvaluationsMainWindow);
        public static readonly string HelpTopicNewEvaluationItem = Page(HelpPages.EvaluationNew);
        public static readonly string HelpTopicSensorgram = Page(HelpPages.EvaluationSensorgram);
        public static readonly string HelpTopicPlot = Page(HelpPages.EvaluationPlot);
        public static readonly string HelpTopicKineticsAffinity = Page(HelpPages.EvaluationKineticsAffinity);
        public static readonly string HelpTopicConcentration = Page(HelpPages.EvaluationConcentrationItem);
        public static readonly string HelpTopicEpitopeBinning = Page(HelpPages.EvaluationEpitopeBinning);
        public static readonly string HelpTopicReportPointDefinitions = Page(HelpPages.EvaluationReportPoints);
        public static readonly string HelpTopicVariableEditor = Page(HelpPages.EvaluationVariables);
        public static readonly string HelpTopicSolventCorrectionDialog = Page(HelpPages.EvaluationSolventCorrection);
        public static readonly string HelpTopicExport = Page(HelpPages.EvaluationExport);
        public static readonly string HelpTopicEvaluationMethodExport = Page(HelpPages.EvaluationCreateMethod);
        public static readonly string HelpTopicAuditTrailExport = Page(HelpPages.EvaluationActionHistory);
        public static readonly string HelpTopicPredictionModelsEditsDialog = Page(HelpPages.EvaluationPredictionModels);
        public static readonly string HelpTopicEvaluationPropertiesDetailsEdits = Page(HelpPages.EvaluationCurrentEvaluationProperties);
        public static readonly string HelpTopicEvaluationPropertiesRunDetailsEdits = Page(HelpPages.EvaluationRunProperties);
        public static readonly string HelpTopicEvaluationPropertiesOverviewEdits = Page(HelpPages.EvaluationProperties);
        public static readonly string HelpTopicMarkerDefinitionsEditsDialog = Page(HelpPages.EvaluationEditMarkers);

        /// <summary>
        /// Each topic builds a throwaway context for its page and keeps only the resulting name
        /// string.
        /// </summary>
        private static string Page(HelpPages page) => new EvaluationHelpContext(page).HelpPageName(HelpContentType.Evaluation);
    }

    /// <summary>
    /// Help context for a page given by its name, as the workspace tools report their topics.
    /// </summary>
    internal class HelpTopicContext : IHelpContext
    {
        /// <summary>
        /// The name is stored as given; null or empty is not checked.
        /// </summary>
        private readonly string _pageName;

        public HelpTopicContext(string pageName)
        {
            _pageName = pageName;
        }

        /// <summary>
        /// This is the main window page whatever name was given, so only HelpPageName reflects the
        /// stored name.
        /// </summary>
        public HelpPages HelpPage => HelpPages.EvaluationsMainWindow;

        public HelpContentType HelpType => HelpContentType.Evaluation;

        /// <summary>
        /// The helpType argument is ignored, so the same name comes back for every content type.
        /// </summary>
        public string HelpPageName(HelpContentType helpType) => _pageName;
    }
}
