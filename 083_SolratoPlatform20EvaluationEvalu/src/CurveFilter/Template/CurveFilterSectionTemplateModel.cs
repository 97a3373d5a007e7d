/*
 * Template record for one filter section, holding its type, expanded state, item templates, and an
 * injection type and index that is null when the section has none.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Template
{
    public class CurveFilterSectionTemplateModel
    {
        public CurveFilterSectionType CurveFilterSectionType { get; set; }

        public bool IsExpanded { get; set; }

        public IEnumerable<CurveFilterSectionItemTemplateModel> FilterSectionItems { get; set; }

        public InjectionTypeAndIndexTemplateModel InjectionTypeAndIndex { get; set; }
    }
}
