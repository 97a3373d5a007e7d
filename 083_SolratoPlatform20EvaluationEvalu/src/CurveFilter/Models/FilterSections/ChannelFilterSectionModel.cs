/*
 * Builds the curve filter section that narrows curves by the flow channel in each curve's origin.
 * For an empty default entity, the constructor adds one item per distinct channel in ascending
 * order, and AddAllItems does the same fill on request. Unlike the analysis step purpose section,
 * this section applies no preselection. FilterCurves keeps the curves whose channel, wrapped in an
 * integer key, is among the included items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using DestExp =
    System.Linq.Expressions.Expression
    <System.Func<Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.CurveFilterSectionItemKey, object>>;
using SourceExp = System.Linq.Expressions.Expression<System.Func<Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.CurveFilterSectionItemKey, object>>;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections
{
    public class ChannelFilterSectionModel : CurveFilterSectionModel
    {
        internal const string Name = "Channel";

        public ChannelFilterSectionModel(CurveFilterSectionEntity entity, IEnumerable<ICurveModel> curves)
            : base(entity)
        {
            DisplayName = Name;
            // Only an empty default entity triggers the fill; for any other entity this
            // constructor adds no items.
            if (IsEmptyDefaultEntity)
            {
                AddAllInternal(curves);
            }
        }

        public static CurveFilterSectionEntity CreateDefaultEntity()
        {
            return new CurveFilterSectionEntity(CurveFilterSectionType.ChannelFilterSection, false);
        }

        protected override void AddAllItems(IEnumerable<ICurveModel> curves)
        {
            AddAllInternal(curves);
        }

        private void AddAllInternal(IEnumerable<ICurveModel> curves)
        {
            foreach (var channel in UsedChannels(curves))
            {
                AddItem(new CurveFilterSectionItemModel(new CurveFilterSectionItemEntity(channel, true)));
            }
        }

        #region FilterCurves

        public override IEnumerable<ICurveModel> FilterCurves(IEnumerable<ICurveModel> curvesToFilter)
        {
            // Each curve's short channel number is wrapped in an integer key for the lookup. The
            // result is lazy, so the included set is read at enumeration time.
            return curvesToFilter.Where(c => FilterSectionItemsIncluded.Contains(new CurveFilterSectionItemIntegerKey(c.CurveOrigin.FlowChannel)));
        }

        #endregion

        private static IEnumerable<short> UsedChannels(IEnumerable<ICurveModel> curves)
        {
            // Duplicates are removed before sorting, so channels 3, 1, 3, 2 give 1, 2, 3.
            return curves.Select(c => c.CurveOrigin.FlowChannel).Distinct().OrderBy(c => c);
        }
    }
}
