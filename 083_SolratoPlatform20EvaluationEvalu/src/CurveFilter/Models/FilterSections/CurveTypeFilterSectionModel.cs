/*
 * Filter section with one item per distinct sensorgram type among the given curves. A curve passes
 * when its type's key is among the included items. A new section with no stored items is filled
 * and preselected in the constructor, and preselection is gated by
 * MoreThanOneItemPreselectCondition. Later rebuilds go through the base UpdateFilterSectionItems.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections
{
    public class CurveTypeFilterSectionModel : CurveFilterSectionModel
    {
        internal const string Name = "Sensorgram type";

        public CurveTypeFilterSectionModel(CurveFilterSectionEntity entity, IEnumerable<ICurveModel> curves)
            : base(entity, new MoreThanOneItemPreselectCondition())
        {
            DisplayName = Name;
            if (IsEmptyDefaultEntity)
            {
                AddAllInternal(curves);
                PreselectFilterSectionItems(entity);
            }
        }

        public static CurveFilterSectionEntity CreateDefaultEntity(
            IEnumerable<CurveFilterSectionItemKeyEntity> preselectFilterSectionItemKeys)
        {
            var curveFilterSectionEntity = new CurveFilterSectionEntity(CurveFilterSectionType.CurveTypeFilterSection, true)
            {
                PreselectedFilterSectionItemKeys = preselectFilterSectionItemKeys
            };
            return curveFilterSectionEntity;
        }

        protected override void AddAllItems(IEnumerable<ICurveModel> curves)
        {
            AddAllInternal(curves);
        }

        private void AddAllInternal(IEnumerable<ICurveModel> curves)
        {
            // Distinct keeps one item per type. Each new item starts included, so a freshly built
            // section blocks no curve.
            var filteredCurves = curves
                .Select(c => c.CurveOrigin.SensorgramType)
                .Distinct();
            foreach (var sensorgramType in filteredCurves)
            {
                AddItem(
                    new CurveFilterSectionItemModel(
                        new CurveFilterSectionItemEntity(
                            EnumConverter.MapByNameFast<SensorgramTypeDal>(sensorgramType), true)));
            }
        }

        public override IEnumerable<ICurveModel> FilterCurves(IEnumerable<ICurveModel> curvesToFilter)
        {
            // The query is lazy, and FilterSectionItemsIncluded builds a new array on each access.
            // That array is rebuilt for every curve each time the result is enumerated. Curves
            // whose type has no item are dropped.
            var filteredCurves = curvesToFilter
                .Where(myCurve => FilterSectionItemsIncluded.Contains(
                    new CurveFilterSectionItemEnumKey(myCurve.CurveOrigin.SensorgramType)));
            return filteredCurves;
        }
    }
}
