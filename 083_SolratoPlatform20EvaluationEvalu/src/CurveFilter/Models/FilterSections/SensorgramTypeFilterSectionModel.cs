/*
 * Defines a filter section that groups curves by the sensorgram type recorded in their origin,
 * independent of any injection. Items are one per distinct sensorgram type among the curves, each
 * built by mapping the type by name onto its DAL enum. FilterCurves keeps a curve when an enum key
 * built from its type is among the included items. Preselection is governed by a
 * MoreThanOneItemPreselectCondition passed to the base.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections
{
    public class SensorgramTypeFilterSectionModel : CurveFilterSectionModel
    {
        internal const string Name = "Sensorgram type";

        public SensorgramTypeFilterSectionModel(CurveFilterSectionEntity entity, IEnumerable<ICurveModel> curves)
            : base(entity, new MoreThanOneItemPreselectCondition())
        {
            DisplayName = Name;

            // Items are built from the curves at construction only for an empty default entity.
            if (IsEmptyDefaultEntity)
            {
                AddAllInternal(curves);
                // Preselection runs after AddAllInternal because it needs the items to exist
                // first.
                PreselectFilterSectionItems(entity);
            }
        }

        public static CurveFilterSectionEntity CreateDefaultEntity(IEnumerable<CurveFilterSectionItemKeyEntity> preselectFilterSectionItemKeys)
        {
            // Unlike the paused/resumed/stopped default, this entity is created with true. It
            // carries the caller's preselected keys, which PreselectFilterSectionItems reads back
            // in the constructor.
            return new CurveFilterSectionEntity(CurveFilterSectionType.SensorgramType, true)
            {
                PreselectedFilterSectionItemKeys = preselectFilterSectionItemKeys
            };
        }

        protected override void AddAllItems(IEnumerable<ICurveModel> curves)
        {
            // Shares one helper with the constructor, because the constructor should not call this
            // virtual override directly.
            AddAllInternal(curves);
        }

        private void AddAllInternal(IEnumerable<ICurveModel> curves)
        {
            // Distinct ensures each sensorgram type yields one item; for example, curves of types
            // X, X and Y give two items.
            foreach (SensorgramType sensorgramType in curves.Select(c => c.CurveOrigin.SensorgramType).Distinct())
            {
                // MapByNameFast maps the model enum to SensorgramTypeDal by member name, so both
                // enums need matching names.
                AddItem(new CurveFilterSectionItemModel(new CurveFilterSectionItemEntity(
                    EnumConverter.MapByNameFast<SensorgramTypeDal>(sensorgramType), true)));
            }
        }

        public override IEnumerable<ICurveModel> FilterCurves(IEnumerable<ICurveModel> curvesToFilter)
        {
            // A new key is built for each curve, so Contains matches only through the key type's
            // equality, not by reference.
            return curvesToFilter.Where(myCurve => FilterSectionItemsIncluded.Contains(new CurveFilterSectionItemEnumKey(myCurve.CurveOrigin.SensorgramType)));
        }
    }
}
