/*
 * Holds the text of a detailed thumbnail caption: strings for group, run, ligand, sample, curve
 * and temperature, a title, and two separate name-value parameter lists.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
    public class ReportThumbnailCaptionDetailed
    {
        public string GroupName { get; set; }
        public string Run { get; set; }
        public string Ligand { get; set; }
        public string Sample { get; set; }
        public string Curve { get; set; }
        public string Temperature { get; set; }

        /// <summary>
        /// Nothing here creates either list, so both stay null until a caller assigns them.
        /// </summary>
        public List<ThumbnailCaptionParameter> Parameters1 { get; set; }

        public List<ThumbnailCaptionParameter> Parameters2 { get; set; }
        public string Title { get; set; }
    }
}
