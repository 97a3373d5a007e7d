/*
 * Wraps a stored affinity range series settings entity as a model: a list of affinity range
 * options, one per relative position, and the selected position, which is read from and written
 * straight through to the entity. Options are built once in the constructor and indexed by
 * position, and the copy methods write into those existing option objects rather than replacing
 * them. Equality and hashing are by value, so equal settings held by different series are
 * recognized as the same.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    public sealed class AffinityRangeSeriesSettingsModel
    {
        #region Members

        private AffinityRangeSeriesSettingsEntity Entity { get; }
        /// <summary>
        /// Built from Options in the constructor; ToDictionary throws if two options share a
        /// relative position.
        /// </summary>
        private IReadOnlyDictionary<RelativePosition, AffinityRangeModel> Map { get; }

        public IReadOnlyList<AffinityRangeModel> Options { get; }

        /// <summary>
        /// Not cached: each get and set maps the enum by name to or from the entity's DAL enum.
        /// </summary>
        public RelativePosition SelectedRelativePosition
        {
            get => Entity.SelectedRelativePosition.MapByNameFast<RelativePosition>();
            set => Entity.SelectedRelativePosition = value.MapByNameFast<RelativePositionDal>();
        }

        /// <summary>
        /// Throws KeyNotFoundException if there is no option for the selected position.
        /// </summary>
        public AffinityRangeModel SelectedAffinityRange => Map[SelectedRelativePosition];

        #endregion

        #region (De)Construction

        public AffinityRangeSeriesSettingsModel(AffinityRangeSeriesSettingsEntity entity)
        {
            Entity = entity;
            Options = entity.Options.Select(o => new AffinityRangeModel(o)).ToList();
            Map = Options.ToDictionary(o => o.RelativePosition, o => o);
        }

        /// <summary>
        /// The default has one option each for Baseline, Rin and Rout, with Rin selected.
        /// </summary>
        public static AffinityRangeSeriesSettingsEntity CreateDefaultEntity()
        {
            return new AffinityRangeSeriesSettingsEntity
            {
                Options = new List<AffinityRangeEntity>
                {
                    AffinityRangeModel.CreateDefaultEntity(RelativePosition.Baseline),
                    AffinityRangeModel.CreateDefaultEntity(RelativePosition.Rin),
                    AffinityRangeModel.CreateDefaultEntity(RelativePosition.Rout)
                },
                SelectedRelativePosition = RelativePosition.Rin.MapByName<RelativePositionDal>()
            };
        }

        #endregion
        #region Public methods

        /// <summary>
        /// The position is set first because SelectedAffinityRange looks up the option from the
        /// current selection; in the other order the values would be copied into the previously
        /// selected option.
        /// </summary>
        public void CopySelectedFrom(AffinityRangeModel other)
        {
            SelectedRelativePosition = other.RelativePosition;
            SelectedAffinityRange.CopyFrom(other);
        }

        /// <summary>
        /// Each option is copied into the option with the same position here; a position of other
        /// that is missing here throws KeyNotFoundException, and options only this model has stay
        /// unchanged.
        /// </summary>
        public void CopyFrom(AffinityRangeSeriesSettingsModel other)
        {
            SelectedRelativePosition = other.SelectedRelativePosition;
            foreach (var optionToCopy in other.Options)
            {
                var optionToCopyTo = Map[optionToCopy.RelativePosition];
                optionToCopyTo.CopyFrom(optionToCopy);
            }
        }

        private AffinityRangeSeriesSettingsEntity CloneEntity()
        {
            return new AffinityRangeSeriesSettingsEntity
            {
                Options = Options.Select(o => o.CloneEntity()).ToList(),
                SelectedRelativePosition = SelectedRelativePosition.MapByNameFast<RelativePositionDal>(),
            };
        }
        /// <summary>
        /// The clone gets a new entity built from each option's CloneEntity, so setting its
        /// selection does not touch this model's entity.
        /// </summary>
        public AffinityRangeSeriesSettingsModel Clone() => new AffinityRangeSeriesSettingsModel(CloneEntity());

        #endregion

        #region Comparison

        /// <summary>
        /// Options are compared pairwise in list order with their own Equals, so the same options
        /// in another order are not equal.
        /// </summary>
        private bool Equals(AffinityRangeSeriesSettingsModel other)
        {
            return SelectedRelativePosition == other.SelectedRelativePosition &&
                   Options.SequenceEqual(other.Options);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;
            return obj is AffinityRangeSeriesSettingsModel other && Equals(other);
        }

        public override int GetHashCode()
        {
            int hashCode = SelectedRelativePosition.GetHashCode();
            if (Options != null)
            {
                // Folds the option hashes in list order with the 397 multiply-XOR step, matching
                // the order-sensitive Equals.
                hashCode = Options.Aggregate(hashCode, (c, r) => (c * 397) ^ (r is null ? 0 : r.GetHashCode()));
            }

            return hashCode;
        }

        #endregion
    }
}
