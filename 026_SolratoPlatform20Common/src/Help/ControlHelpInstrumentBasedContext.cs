/*
 * Holds a fixed help page together with a help content type, which is given directly, derived from
 * an instrument series through HelpConverter, or left Undefined. The page name is resolved on each
 * call by passing the stored page and the caller's content type to HelpConverter.GetPageName.
 */
using Solrato.Platform20.Common.Help;
using System.Collections.Generic;

namespace Solrato.Platform20.Common.Help
{
    public class ControlHelpInstrumentBasedContext : IHelpContext
    {
        private HelpPages _helpPage;

        public ControlHelpInstrumentBasedContext(HelpPages helpPage)
        {
            _helpPage = helpPage;
            // With no series or type supplied, the content type stays Undefined; this does not
            // affect HelpPageName, which uses its own argument.
            HelpType = HelpContentType.Undefined;
        }
        public ControlHelpInstrumentBasedContext(HelpInstrumentSeriesTypes instrumentType, HelpPages helpPage)
        {
            // The series-to-type mapping is left entirely to HelpConverter, so this context agrees
            // with the other contexts that use it.
            HelpType = HelpConverter.GetHelpContentType(instrumentType);
            _helpPage = helpPage;
        }

        public ControlHelpInstrumentBasedContext(HelpContentType helpType, HelpPages helpPage)
        {
            _helpPage = helpPage;
            HelpType = helpType;
        }

        public HelpPages HelpPage => _helpPage;


        /// <summary>
        /// Uses the helpType argument, not the HelpType property, so one page can be resolved under
        /// a different content type than the one it was created with.
        /// </summary>
        public string HelpPageName(HelpContentType helpType) { return HelpConverter.GetPageName(_helpPage, helpType); }


        public HelpContentType HelpType { get; }

        /// <summary>
        /// List of Help Pages that accept Control 1 Series and Control 8 series type only
        /// </summary>
        public static List<HelpPages> AcceptedHelpPages => new List<HelpPages>
        {
            HelpPages.ControlActionHistory,
            HelpPages.ControlInstrumentControlMain,
            HelpPages.ControlInstrumentControlStartupNoInstrument,
            HelpPages.ControlInstrumentPreferences,
            HelpPages.ControlInteractiveRunRunView,
            HelpPages.ControlMethodInProgress,
            HelpPages.ControlMethodsNewMethod,
            HelpPages.ControlMethodsOpenMethod,
            HelpPages.ControlRunsOpenRun,
            HelpPages.ControlRunsResults,
            HelpPages.ControlRunsRunProperties,
            HelpPages.ControlRunsSensorgrams,
            HelpPages.ControlStartMethodRun
        };
    }
}
