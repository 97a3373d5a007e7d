/*
 * Keeps one curve filter model per evaluation item, keyed by the item's Guid, and passes change
 * notifications from the evaluation on to every registered model. Callers create a model through
 * CreateCurveFilterModel so that later notifications reach it. They call Remove when the item goes
 * away so that the model stops receiving them. No notification method checks which item changed:
 * each one walks all stored models and returns nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models
{
    public class CurveFilterManager
    {
        /// <summary>
        /// Registry shared by every method here; an entry exists only between
        /// CreateCurveFilterModel and Remove for the same id.
        /// </summary>
        private readonly Dictionary<Guid, CurveFilterModel> _filterModels = new Dictionary<Guid, CurveFilterModel>();

        public CurveFilterModel CreateCurveFilterModel(Guid evalItemId, ICurveFilterDataProvider data, IInjectionAssignmentsProvider injectionAssignmentsProvider, MarkerModel markerModel, CurveFilterEntity curveFilterEntity)
        {
            var filterModel = new CurveFilterModel(data, injectionAssignmentsProvider, markerModel, curveFilterEntity); 
            // Indexer assignment rather than Add, so creating a model again for an id already
            // present replaces the old one instead of throwing, and the old model gets no further
            // notifications.
            _filterModels[evalItemId] = filterModel;
            return filterModel;
        }

        public void SolventCorrectionDataAdded()
        {
            foreach (var filterModel in _filterModels.Values)
            {
                // Only sections of the curve type kind receive the new item; every other section
                // type is left unchanged.
                foreach (var solventCorrectionSection in filterModel.CurveFilterSections.Where(section => section.CurveFilterSectionType == CurveFilterSectionType.CurveTypeFilterSection))
                {
                    // Not using Marker key here as there should only be 1 Marker
                    solventCorrectionSection.AddItem(new CurveFilterSectionItemModel(new CurveFilterSectionItemEntity(SensorgramTypeDal.Corr, false)));
                }

                // Runs once per model after all of its matching sections got the item, so the
                // model's refresh already sees the added entries.
                filterModel.UpdateForSolventCorrectionCurvesAdded();
            }
        }

        public void VariablesChanged()
        {
            foreach (var filterModel in _filterModels.Values)
            {
                filterModel.UpdateAfterVariableEdits();
            }
        }

        public void ReportPointDefinitionChanged()
        {
            foreach (var filterModel in _filterModels.Values)
            {
                filterModel.UpdateAfterReportPointDefinitionEdits();
            }
        }

        public void EvaluationRunPropertiesChanged(bool isCurveTypeOrChannelIncludeChanged)
        {
            foreach (var filterModel in _filterModels.Values)
            {
                filterModel.UpdateAfterEvaluationRunPropertiesChanged(isCurveTypeOrChannelIncludeChanged);
            }
        }

        public void Remove(Guid evalItemId)
        {
            // An unknown id is a no-op, because Dictionary.Remove just returns false.
            _filterModels.Remove(evalItemId);
        }
    }
}
