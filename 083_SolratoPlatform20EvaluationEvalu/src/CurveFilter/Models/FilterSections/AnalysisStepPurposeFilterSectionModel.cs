/*
 * Builds the curve filter section that narrows curves by the analysis step purpose recorded in
 * each curve's origin. When the constructor receives an empty default entity, it adds one item per
 * distinct purpose found in the curves and then applies the entity's preselected keys. AddAllItems
 * performs the same fill when it is called later. FilterCurves keeps only the curves whose purpose
 * key is among the included items.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using DalEnum = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums.StepPurposeTypeDal;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections
{
    public class AnalysisStepPurposeFilterSectionModel : CurveFilterSectionModel
    {
        internal const string Name = "Analysis step purpose";

        public AnalysisStepPurposeFilterSectionModel(CurveFilterSectionEntity entity, IEnumerable<ICurveModel> curves)
            : base(entity)
        {
            DisplayName = Name;
            // The section is filled and preselected only for an empty default entity; for any
            // other entity this constructor adds no items.
            if (IsEmptyDefaultEntity)
            {
                AddAllInternal(curves);
                // This runs after AddAllInternal, so preselection sees the items that were just
                // added.
                PreselectFilterSectionItems(entity);
            }
        }

        public static CurveFilterSectionEntity CreateDefaultEntity(IEnumerable<CurveFilterSectionItemKeyEntity> preselectFilterSectionItemNames)
        {
            return new CurveFilterSectionEntity(CurveFilterSectionType.AnalysisStepPurposeFilterSection, true)
            {
                PreselectedFilterSectionItemKeys = preselectFilterSectionItemNames
            };
        }

        protected override void AddAllItems(IEnumerable<ICurveModel> curves)
        {
            AddAllInternal(curves);
        }

        private void AddAllInternal(IEnumerable<ICurveModel> curves)
        {
            // Curves are sorted by cycle number before Distinct, so the items follow the order in
            // which each purpose first appears. For cycles 1 = X, 2 = Y and 3 = X, the items are X
            // then Y.
            foreach (var purpose in curves.OrderBy(c => c.CurveOrigin.CycleNumber).Select(c => c.CurveOrigin.AnalysisStepPurpose).Distinct())
            {
                AddItem(new CurveFilterSectionItemModel(new CurveFilterSectionItemEntity(EnumConverter.MapByNameFast<DalEnum>(purpose), true)));
            }
        }

        #region FilterCurves

        public override IEnumerable<ICurveModel> FilterCurves(IEnumerable<ICurveModel> curvesToFilter)
        {
            // Where is deferred, so the included set is checked when the result is enumerated, not
            // when this method returns.
            return curvesToFilter.Where(c => FilterSectionItemsIncluded.Contains(new CurveFilterSectionItemEnumKey(c.CurveOrigin.AnalysisStepPurpose)));
        }

        #endregion
    }
}
