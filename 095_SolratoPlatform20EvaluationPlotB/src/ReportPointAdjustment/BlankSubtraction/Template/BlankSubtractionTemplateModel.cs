/*
 * Holds a template's blank subtraction settings: whether adjustments are on, the report point to
 * show, and the per-row settings.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.BlankSubtraction.Template
{
    public class BlankSubtractionTemplateModel
    {
        public bool UseAdjustments { get; set; }

        public string ReportPointForDisplay { get; set; }

        public IEnumerable<BlankSubtractionTableRowTemplateModel> TableRows { get; set; }
    }
}
