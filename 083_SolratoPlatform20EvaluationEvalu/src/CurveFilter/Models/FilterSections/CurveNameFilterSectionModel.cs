/*
 * Filter section that offers one item per distinct curve name and keeps only curves whose name is
 * an included item. Items are filled from the given curves only when the section starts from an
 * empty default entity, and preselection is then taken from that entity. Items appear in the order
 * given by NaturalSortComparer.Default.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Comparer;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections
{
    public class CurveNameFilterSectionModel : CurveFilterSectionModel
    {
        internal const string Name = "Curve name";

        /// <summary>
        /// For a non-empty entity the curves argument is ignored, and the items come from the
        /// entity through the base constructor.
        /// </summary>
        public CurveNameFilterSectionModel(CurveFilterSectionEntity entity, IEnumerable<ICurveModel> curves)
            : base(entity)
        {
            DisplayName = Name;
            if (IsEmptyDefaultEntity)
            {
                // Calls the non-virtual helper rather than AddAllItems, so a subclass override is
                // not run while the base part is still being constructed.
                AddAllInternal(curves);
                PreselectFilterSectionItems(entity);
            }
        }

        /// <summary>
        /// Takes no parameters, so CurveFilterInjectionFactory's one-or-two-parameter check would
        /// reject this type.
        /// </summary>
        public static CurveFilterSectionEntity CreateDefaultEntity()
        {
            return new CurveFilterSectionEntity(CurveFilterSectionType.CurveName, true);
        }

        protected override void AddAllItems(IEnumerable<ICurveModel> curves)
        {
            AddAllInternal(curves);
        }

        private void AddAllInternal(IEnumerable<ICurveModel> curves)
        {
            // Distinct compares names with default string equality, so names that differ only in
            // letter case become separate items.
            var distinctCurveNames = curves
                .Select(c => c.CurveOrigin.CurveName).Distinct()
                .OrderBy(n => n, NaturalSortComparer.Default);
            foreach (var curveName in distinctCurveNames)
            {
                AddItem(new CurveFilterSectionItemModel(new CurveFilterSectionItemEntity(curveName, true)));
            }
        }

        /// <summary>
        /// A lazy Where: membership in FilterSectionItemsIncluded is checked when the result is
        /// enumerated, not when this method is called. It relies on CurveFilterSectionItemStringKey
        /// equality matching the included items.
        /// </summary>
        public override IEnumerable<ICurveModel> FilterCurves(IEnumerable<ICurveModel> curvesToFilter)
        {
            return curvesToFilter.Where(myCurve =>
                FilterSectionItemsIncluded.Contains(
                    new CurveFilterSectionItemStringKey(myCurve.CurveOrigin.CurveName)));
        }
    }
}
