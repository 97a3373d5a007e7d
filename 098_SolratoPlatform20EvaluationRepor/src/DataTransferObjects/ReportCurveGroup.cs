/*
 * Bundles the charts and images of one numbered, keyed curve group, with a caption for
 * multi-thumbnail display and an acceptance state.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
    public class ReportCurveGroup
    {
        /// <summary>
        /// Both lists start empty; the caption stays null until set.
        /// </summary>
        public ReportCurveGroup()
        {
            Charts = new List<ReportChart>();
            Images = new List<ReportImageItemBase>();
        }

        public string GroupKey { get; set; }

        public int GroupNumber { get; set; }

        public List<ReportChart> Charts { get; set; }

        public List<ReportImageItemBase> Images { get; set; }

        public string MultiThumbnailCaption { get; set; }

        public ReportAcceptanceState AcceptanceState { get; set; }
    }
}
