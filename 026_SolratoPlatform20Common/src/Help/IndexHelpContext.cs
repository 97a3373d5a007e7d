/*
 * Help context for the index page. It returns the same file name for every content type while
 * recording which content type it was created for, either given directly or derived from the
 * instrument series.
 */
using Solrato.Platform20.Common.Help;
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Common.Help
{
    public class IndexHelpContext : IHelpContext
    {
        private const string IndexPageName = "index.html";

        public IndexHelpContext(HelpInstrumentSeriesTypes instrumentSeries)
        {
            HelpType = HelpConverter.GetHelpContentType(instrumentSeries);
        }
        public IndexHelpContext(HelpContentType helpType)
        {
            HelpType = helpType;
        }
   
        public HelpPages HelpPage => HelpPages.Index;

        /// <summary>
        /// Bypasses HelpConverter entirely; the argument has no effect on the result.
        /// </summary>
        public string HelpPageName(HelpContentType helpType) { return IndexPageName; }


        public HelpContentType HelpType { get; }

        /// <summary>
        /// A new list is built on each access, so a caller that modifies its copy does not affect
        /// other callers.
        /// </summary>
        public static List<HelpContentType> AcceptedHelpContentType => new List<HelpContentType>()
        {
            HelpContentType.Control1Series,
            HelpContentType.Control8Series,
            HelpContentType.Evaluation,
            HelpContentType.GxP
        };

        public static List<HelpPages> AcceptedHelpPages => new List<HelpPages>
        {
            HelpPages.Index
        };
    }
}
