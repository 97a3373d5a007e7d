/*
 * Builds a filter section with one item per flow cell found among the curves, and keeps only
 * curves whose flow cell item is included. Items are made from the curves only when the stored
 * entity holds none. Otherwise the stored items and their included flags are used as loaded.
 * FilterCurves wraps each curve's flow cell in an enum key and looks it up among the included
 * items.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections
{
    public class FlowCellFilterSectionModel : CurveFilterSectionModel
    {
        internal const string Name = "Flow cell";

        public FlowCellFilterSectionModel(CurveFilterSectionEntity entity, IEnumerable<ICurveModel> curves) : base(entity)
        {
            DisplayName = Name;
            // Only an entity with no items is filled here, so a loaded selection is never
            // overwritten by the curves.
            if (IsEmptyDefaultEntity)
            {
                AddAllInternal(curves);
            }
        }

        public new static CurveFilterSectionEntity CreateDefaultEntity()
        {
            return new CurveFilterSectionEntity(CurveFilterSectionType.FlowCellFilterSection, false);
        }
        
        protected override void AddAllItems(IEnumerable<ICurveModel> curves)
        {
            AddAllInternal(curves);
        }
        
        private void AddAllInternal(IEnumerable<ICurveModel> curves)
        {
            // Distinct then OrderBy gives one item per flow cell in ascending order, and each new
            // item starts included. For example, cells 2, 1, 2 yield items for 1 and then 2.
            foreach (var flowCell in curves.Select(c => c.CurveOrigin.FlowCell).Distinct().OrderBy(fc => fc))
            {
                AddItem(new CurveFilterSectionItemModel(new CurveFilterSectionItemEntity(EnumConverter.MapByNameFast<FlowCellTypeDal>(flowCell), true)));
            }
        }

        public override IEnumerable<ICurveModel> FilterCurves(IEnumerable<ICurveModel> curvesToFilter)
        {
            // A curve is dropped when its flow cell has no item or its item is not included.
            return curvesToFilter.Where(myCurve => FilterSectionItemsIncluded.Contains(new CurveFilterSectionItemEnumKey(myCurve.CurveOrigin.FlowCell)));
        }
    }
}
