/*
 * Builds the curve filter section that narrows curves by the run number in each curve's origin.
 * For an empty default entity, the constructor adds one item per distinct run number in ascending
 * order, and AddAllItems repeats that fill. FilterCurves keeps the curves whose run number, as an
 * integer key, is among the included items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections
{
    public class RunFilterSectionModel : CurveFilterSectionModel
    {
        internal const string Name = "Run";

        public RunFilterSectionModel(CurveFilterSectionEntity entity, IEnumerable<ICurveModel> curves)
            : base(entity)
        {
            DisplayName = Name;
            if (IsEmptyDefaultEntity)
            {
                AddAllInternal(curves);
            }
        }

        public static CurveFilterSectionEntity CreateDefaultEntity()
        {
            return new CurveFilterSectionEntity(CurveFilterSectionType.RunFilterSection, false);
        }

        protected override void AddAllItems(IEnumerable<ICurveModel> curves)
        {
            AddAllInternal(curves);
        }

        private void AddAllInternal(IEnumerable<ICurveModel> curves)
        {
            // Distinct runs before OrderBy, so runs 2, 1, 2 become the items 1 and 2.
            foreach (var run in curves.Select(c => c.CurveOrigin.RunNumber).Distinct().OrderBy(r => r))
            {
                AddItem(new CurveFilterSectionItemModel(new CurveFilterSectionItemEntity(run, true)));
            }
        }

        #region FilterCurves

        public override IEnumerable<ICurveModel> FilterCurves(IEnumerable<ICurveModel> curvesToFilter)
        {
            // The filter is lazy; the included set is consulted when the result is enumerated.
            return curvesToFilter.Where(c => FilterSectionItemsIncluded.Contains(new CurveFilterSectionItemIntegerKey(c.CurveOrigin.RunNumber)));
        }

        #endregion
    }
}
