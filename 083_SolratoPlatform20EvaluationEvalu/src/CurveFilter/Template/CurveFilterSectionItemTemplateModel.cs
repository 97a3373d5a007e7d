/*
 * Template record for one filter item, holding its typed key and whether it is included.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Template
{
    public class CurveFilterSectionItemTemplateModel
    {
        public CurveFilterSectionItemKey Key { get; set; }

        public bool IsIncluded { get; set; }
    }
}
