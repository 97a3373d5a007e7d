/*
 * Template root holding the section templates of one curve filter.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Template
{
    public class CurveFilterTemplateModel
    {
        public IEnumerable<CurveFilterSectionTemplateModel> FilterSections { get; set; }
    }
}
