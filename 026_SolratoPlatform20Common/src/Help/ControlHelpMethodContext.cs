/*
 * Help context whose page is chosen late. The page comes from a delegate that is invoked on every
 * HelpPage and HelpPageName access, so it follows the caller's current state. The content type is
 * fixed when the object is built.
 */
namespace Solrato.Platform20.Common.Help
{
    using System;
    using System.Collections.Generic;
    public class ControlHelpMethodContext : IHelpContext
    {
        public ControlHelpMethodContext(Func<HelpPages> helpPage, HelpInstrumentSeriesTypes seriesType)
        {
            _helpPageFunc = helpPage;
            // Only Solrato8000 maps to Control8Series; every other series value falls back to
            // Control1Series.
            HelpType = seriesType == HelpInstrumentSeriesTypes.Solrato8000 ? HelpContentType.Control8Series : HelpContentType.Control1Series;
        }

        public HelpPages HelpPage => _helpPageFunc();


        /// <summary>
        /// Calls the delegate again rather than reading HelpPage, so each lookup sees the page as
        /// it is at that moment.
        /// </summary>
        public string HelpPageName(HelpContentType helpType) { return HelpConverter.GetPageName(_helpPageFunc(), helpType); }

        /// <summary>
        /// Stored as given and never cached; its result may differ between calls.
        /// </summary>
        private Func<HelpPages> _helpPageFunc;

        public HelpContentType HelpType { get; }

        /// <summary>
        /// List of Help Pages that accept Control 1 Series, Control 8 Series and Undefined type only
        /// </summary>
        public static List<HelpPages> AcceptedHelpPages => new List<HelpPages>
        {
            HelpPages.ControlEpitopeBinningSetup,
            HelpPages.ControlImmobilizationMethodDef,
            HelpPages.ControlImmobilizationMethodPos,
            HelpPages.ControlImportVariableValues,
            HelpPages.ControlMethodBuilderCycleRunList,
            HelpPages.ControlMethodBuilderDefinitions,
            HelpPages.ControlMethodBuilderEnterVariables,
            HelpPages.ControlMethodBuilderPlateLayout,
            HelpPages.ControlRunsResults,
            HelpPages.ControlRunsRunProperties,
            HelpPages.ControlRunsSensorgrams
        };
    }
}
