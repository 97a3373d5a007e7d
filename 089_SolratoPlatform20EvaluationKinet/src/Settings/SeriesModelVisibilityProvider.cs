/*
 * Holds the visibility filter for series. Whether rejected sensorgrams show, and which acceptance
 * state is visible, are read from and written to the KineticsEntity. The classification filter
 * lives only in this object. That filter is either all-visible or an explicit set, and every query
 * checks the all-visible flag before the set.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    internal sealed class SeriesModelVisibilityProvider : ISeriesModelVisibilityProvider
    {
        private readonly KineticsEntity _entity;
        private readonly HashSet<ClassificationType> _visibleClassifications = new HashSet<ClassificationType>();

        /// <summary>
        /// Get set if rejected sensorgrams should be shown (temporary).
        /// </summary>
        public bool ShowRejected
        {
            get => _entity.ShowRejected;
            set => _entity.ShowRejected = value;
        }

        public VisibleAcceptanceState VisibleAcceptanceState
        {
            // Converts with MapByNameFast in both directions, between the DAL enum stored in the
            // entity and the business enum.
            get => _entity.VisibleAcceptanceState.MapByNameFast<VisibleAcceptanceState>();
            set => _entity.VisibleAcceptanceState = value.MapByNameFast<VisibleAcceptanceStateDal>();
        }

        public bool IsAllClassificationsVisible { get; private set; }

        public bool IsEmptyClassificationsVisible { get; private set; }

        /// <summary>
        /// When all classifications are visible, this returns every ClassificationType value rather
        /// than the set, which is empty after ShowAllClassifications.
        /// </summary>
        public IReadOnlyList<ClassificationType> VisibleClassifications => IsAllClassificationsVisible ? (ClassificationType[])System.Enum.GetValues(typeof(ClassificationType)) : _visibleClassifications.ToArray();

        public SeriesModelVisibilityProvider(KineticsEntity entity)
        {
            _entity = entity;
            // A new provider starts with every classification, and series with no classification,
            // visible.
            ShowAllClassifications();
        }

        public void ShowAllClassifications()
        {
            _visibleClassifications.Clear();
            IsAllClassificationsVisible = true;
            IsEmptyClassificationsVisible = true;
        }

        public bool IsClassificationVisible(ClassificationType classification)
        {
            return IsAllClassificationsVisible || _visibleClassifications.Contains(classification);
        }

        public bool IsAnyClassificationVisible(IEnumerable<ClassificationType> classifications)
        {
            // With the flag off, an empty input gives false because no element overlaps.
            return IsAllClassificationsVisible || _visibleClassifications.Overlaps(classifications);
        }

        public void AssignClassifications(IEnumerable<ClassificationType> visibleClassifications, bool isAllClassificationsVisible, bool isEmptyClassificationsVisible)
        {
            _visibleClassifications.Clear();
            // A null list is treated as empty. With isAllClassificationsVisible false, that leaves
            // no classification visible.
            if (visibleClassifications != null)
            {
                _visibleClassifications.UnionWith(visibleClassifications);
            }

            IsAllClassificationsVisible = isAllClassificationsVisible;
            IsEmptyClassificationsVisible = isEmptyClassificationsVisible;
        }
    }
}
