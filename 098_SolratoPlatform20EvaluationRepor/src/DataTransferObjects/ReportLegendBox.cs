/*
 * A titled legend box holding a list of legend entries, which the constructor creates empty.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
    public class ReportLegendBox
    {
        public ReportLegendBox()
        {
            Legends = new List<ReportLegend>();
        }

        public string Title { get; set; }

        public List<ReportLegend> Legends { get; set; }
    }
}
