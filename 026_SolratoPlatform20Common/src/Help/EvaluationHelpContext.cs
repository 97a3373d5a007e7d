/*
 * Fixed-page help context whose content type is always Evaluation. HelpPageName asks HelpConverter
 * for a name from the stored page alone. The Control contexts, by contrast, pass the content type
 * along as well.
 */
using Solrato.Platform20.Common.Help;
using System.Collections.Generic;

namespace Solrato.Platform20.Common.Help
{
    public class EvaluationHelpContext : IHelpContext
    {
        /// <summary>
        /// Set once by the constructor and never reassigned.
        /// </summary>
        private HelpPages _helpPage;

        public EvaluationHelpContext(HelpPages helpPage)
        {
            _helpPage = helpPage;
        }

        /// <summary>
        /// The helpType parameter comes from IHelpContext but is not forwarded, so every caller
        /// gets the same name for this page whatever type they ask for.
        /// </summary>
        public string HelpPageName(HelpContentType helpType) { return HelpConverter.GetPageName(_helpPage); }


        public HelpPages HelpPage => _helpPage;
        
        /// <summary>
        /// List of Help Pages that accept Evaluation type only
        /// </summary>
        public static List<HelpPages> AcceptedHelpPages => new List<HelpPages>
        {
            HelpPages.EvaluationActionHistory,
            HelpPages.EvaluationAffinity,
            HelpPages.EvaluationConcentrationItem,
            HelpPages.EvaluationCreateMethod,
            HelpPages.EvaluationCurrentEvaluationProperties,
            HelpPages.EvaluationEditMarkers,
            HelpPages.EvaluationEpitopeBinning,
            HelpPages.EvaluationExport,
            HelpPages.EvaluationExportPdf,
            HelpPages.EvaluationKinetics,
            HelpPages.EvaluationKineticsAffinity,
            HelpPages.EvaluationNew,
            HelpPages.EvaluationNewEvaluation,
            HelpPages.EvaluationOpenEvaluation,
            HelpPages.EvaluationPlot,
            HelpPages.EvaluationPredictionModels,
            HelpPages.EvaluationProperties,
            HelpPages.EvaluationReportPoints,
            HelpPages.EvaluationReportTool,
            HelpPages.EvaluationRunProperties,
            HelpPages.EvaluationSensorgram,
            HelpPages.EvaluationSolventCorrection,
            HelpPages.EvaluationVariables,
            HelpPages.Index
        };

        /// <summary>
        /// Constant, so no constructor takes a type. The Index page, which AcceptedHelpPages
        /// includes, is also reported as Evaluation when it is reached through this context.
        /// </summary>
        public HelpContentType HelpType => HelpContentType.Evaluation;
    }
}
