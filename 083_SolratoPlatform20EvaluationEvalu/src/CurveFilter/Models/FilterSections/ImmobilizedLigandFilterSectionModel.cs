/*
 * Builds a filter section with one item per immobilization ligand name among the curves, and keeps
 * only curves whose name matches an included item. Items are made from the curves only when the
 * stored entity has none, and AddAllItems reuses the same routine. To match, the curve's name is
 * wrapped in a string key and looked up among the included items.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections
{
    public class ImmobilizedLigandFilterSectionModel : CurveFilterSectionModel
    {
        internal const string Name = "Immobilized ligand";
        
        public ImmobilizedLigandFilterSectionModel(CurveFilterSectionEntity entity, IEnumerable<ICurveModel> curves) : base(entity)
        {
            DisplayName = Name;
            // A loaded entity keeps its saved items and flags, and only an empty default entity is
            // filled from the curves.
            if (IsEmptyDefaultEntity)
            {
                AddAllInternal(curves);
            }
        }

        public new static CurveFilterSectionEntity CreateDefaultEntity()
        {
            return new CurveFilterSectionEntity(CurveFilterSectionType.ImmobilizedLigandFilterSection, false);
        }
        
        protected override void AddAllItems(IEnumerable<ICurveModel> curves)
        {
            AddAllInternal(curves);
        }
        
        private void AddAllInternal(IEnumerable<ICurveModel> curves)
        {
            // Duplicate names collapse to one item and are sorted with the default string order.
            // Each new item starts included.
            foreach (var immobilizationLigandName in curves.Select(c => c.LigandModel.ImmobilizationLigandName).Distinct().OrderBy(c => c))
            {
                AddItem(new CurveFilterSectionItemModel(new CurveFilterSectionItemEntity(immobilizationLigandName, true)));
            }
        }

        public override IEnumerable<ICurveModel> FilterCurves(IEnumerable<ICurveModel> curvesToFilter)
        {
            return curvesToFilter.Where(c => FilterSectionItemsIncluded.Contains(new CurveFilterSectionItemStringKey(c.LigandModel.ImmobilizationLigandName)));
        }
    }
}
