/*
 * Carries the choices for building an evaluation method. SelectedEvaluationItemIds,
 * SelectedGroupIds and CustomOptions are read as parallel sequences, so the position of an item id
 * picks the group id and custom option at the same position. A FirstEvaluationItemId of Guid.Empty
 * leaves the active item unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models.EvaluationMethodCreation
{
    public class EvaluationMethodCreatorSettings
    {
        #region Properties

        public IEnumerable<Guid> SelectedEvaluationItemIds { get; private set; }

        private IEnumerable<string> SelectedGroupIds { get; set; }

        public bool UseSensorgramTypeSettings { get; }

        public bool UseCustomDefinedColumns { get; }

        public IEnumerable<bool> CustomOptions { get; private set; }

        public Guid FirstEvaluationItemId { get; private set; }

        public string EvaluationPropertiesGroupId { get; private set; }

        #endregion

        #region Constructors

        public EvaluationMethodCreatorSettings(IEnumerable<Guid> selectedEvaluationItemIds, IEnumerable<string> selectedGroupIds, bool useSensorgramTypeSettings, bool useCustomDefinedColumns, IEnumerable<bool> customOptions, Guid firstEvaluationItemId, string evaluationPropertiesGroupid)
        {
            SelectedEvaluationItemIds = selectedEvaluationItemIds;
            SelectedGroupIds = selectedGroupIds;
            UseSensorgramTypeSettings = useSensorgramTypeSettings;
            UseCustomDefinedColumns = useCustomDefinedColumns;
            CustomOptions = customOptions;
            FirstEvaluationItemId = firstEvaluationItemId;
            EvaluationPropertiesGroupId = evaluationPropertiesGroupid;
        }

        #endregion

        #region Methods

        /// <summary>
        /// For ids [A, B] and groups ["g1", "g2"], B gives index 1 and returns "g2". An id not in
        /// the list returns null, and a duplicate id resolves to its first position.
        /// </summary>
        public string GetSelectedGroupId(Guid evaluationItemId)
        {
            var index = SelectedEvaluationItemIds.ToList().IndexOf(evaluationItemId);
            if(index >= 0)
            {
                return SelectedGroupIds.ElementAt(index);
            }

            return null;
        }

        public bool GetCustomOption(Guid evaluationItemId)
        {
            var index = SelectedEvaluationItemIds.ToList().IndexOf(evaluationItemId);
            // An unknown id short-circuits to false without reading CustomOptions. Otherwise
            // CustomOptions must have an element at that index, or ElementAt throws.
            return index >= 0 && CustomOptions.ElementAt(index);
        }

        #endregion
    }
}
