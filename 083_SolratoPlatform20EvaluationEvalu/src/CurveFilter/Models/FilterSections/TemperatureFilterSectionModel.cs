/*
 * Builds the curve filter section that narrows curves by the temperature in each curve's origin.
 * For an empty default entity, the constructor adds one item per distinct temperature, lowest
 * first, and AddAllItems repeats that fill. FilterCurves keeps the curves whose temperature,
 * wrapped in a float key, is among the included items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections
{
    public class TemperatureFilterSectionModel : CurveFilterSectionModel
    {
        internal const string Name = "Temperature";

        public TemperatureFilterSectionModel(CurveFilterSectionEntity entity, IEnumerable<ICurveModel> curves)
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
            return new CurveFilterSectionEntity(CurveFilterSectionType.TemperatureFilterSection, false);
        }

        protected override void AddAllItems(IEnumerable<ICurveModel> curves)
        {
            AddAllInternal(curves);
        }

        private void AddAllInternal(IEnumerable<ICurveModel> curves)
        {
            // Distinct runs before OrderBy, so temperatures 37, 25, 37 give the items 25 then 37.
            foreach (var temperature in curves.Select(c => c.CurveOrigin.Temperature).Distinct().OrderBy(t => t))
            {
                AddItem(new CurveFilterSectionItemModel(new CurveFilterSectionItemEntity(temperature, true)));
            }
        }

        #region FilterCurves

        public override IEnumerable<ICurveModel> FilterCurves(IEnumerable<ICurveModel> curvesToFilter)
        {
            // Where is deferred; the check against the included set happens at enumeration.
            return curvesToFilter.Where(c => FilterSectionItemsIncluded.Contains(new CurveFilterSectionItemFloatKey(c.CurveOrigin.Temperature)));
        }

        #endregion
    }
}
