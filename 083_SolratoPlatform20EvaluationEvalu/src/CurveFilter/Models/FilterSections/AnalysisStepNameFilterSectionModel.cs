/*
 * Filter section that lists the analysis step names of the curves and keeps only curves whose step
 * name is among the included items. Unlike the injection sections, it is not bound to an
 * injection, and it sets its display name without CreateDisplayName. Items are filled from the
 * curves at construction only when the entity is an empty default. They are filled again each time
 * AddAllItems is called.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections
{
    public class AnalysisStepNameFilterSectionModel : CurveFilterSectionModel
    {
        internal new const string Name = "Analysis step name";

        public AnalysisStepNameFilterSectionModel(CurveFilterSectionEntity entity, IEnumerable<ICurveModel> curves)
            : base(entity)
        {
            DisplayName = Name;
            if (IsEmptyDefaultEntity)
            {
                AddAllInternal(curves);
            }
        }

        public static new CurveFilterSectionEntity CreateDefaultEntity()
        {
            return new CurveFilterSectionEntity(CurveFilterSectionType.AnalysisStepNameFilterSection, true);
        }

        protected override void AddAllItems(IEnumerable<ICurveModel> curves)
        {
            AddAllInternal(curves);
        }

        private void AddAllInternal(IEnumerable<ICurveModel> curves)
        {
            // Sorting by cycle number before Distinct keeps each name at the position of its
            // earliest cycle. For example, cycles 3 "Run", 1 "Start" and 2 "Run" give the items
            // Start, then Run.
            foreach (var stepName in curves.OrderBy(c => c.CurveOrigin.CycleNumber).Select(c => c.CurveOrigin.AnalysisStepName).Distinct())
            {
                AddItem(new CurveFilterSectionItemModel(new CurveFilterSectionItemEntity(stepName, true)));
            }
        }

        public override IEnumerable<ICurveModel> FilterCurves(IEnumerable<ICurveModel> curvesToFilter)
        {
            // A fresh string key is built for each curve, so whether a curve matches rests on how
            // CurveFilterSectionItemStringKey defines equality.
            return curvesToFilter.Where(c => FilterSectionItemsIncluded.Contains(new CurveFilterSectionItemStringKey(c.CurveOrigin.AnalysisStepName)));
        }
    }
}
