/*
 * Wraps an AlignmentsEntity that stores the chart's chosen X, Y-zero and Y-normalize alignments,
 * and pairs it with one list of AlignmentModel choices per axis. Each Selected getter finds the
 * choice whose AlignmentType matches the stored type, and each setter writes that choice's entity
 * back into the stored selection. UpdateAlignments refreshes every choice's options, then each
 * choice's selected detail, and then fills in defaults, but only while the preferred alignments
 * report current curves. Per-curve checks and alignment offsets are delegated to the selected
 * choices, and active normalization is reported as a used feature.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Features;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments
{
    public class AlignmentsModel : IFeatureOwner
    {
        protected IPreferredAlignments PreferredAlignments { get; }
        protected AlignmentsEntity Entity { get; }
        public ReadOnlyCollection<AlignmentModel> XAxisAlignmentModels { get; }
        public ReadOnlyCollection<AlignmentModel> YAxisAlignmentZeroModels { get; }
        public ReadOnlyCollection<AlignmentModel> YAxisAlignmentNormalizeModels { get; }

        /// <summary>
        /// The selection is looked up by type instead of being kept in a field, so it follows
        /// whatever the entity holds. First throws if no choice in the list has the stored type.
        /// </summary>
        public AlignmentModel SelectedXAlignment
        {
            get {
                return XAxisAlignmentModels.First(m => m.AlignmentType == Entity.SelectedXAxisAlignment.AlignmentType);
            }
            set { Entity.SelectedXAxisAlignment = value?.Entity; }
        }

        /// <summary>
        /// Clearing the zero selection, or choosing NoAlignment, also turns normalization off.
        /// IsNormalizationPossible is false without a zero alignment.
        /// </summary>
        public virtual AlignmentModel SelectedYAlignmentZero
        {
            get {
                return YAxisAlignmentZeroModels.First(m => m.AlignmentType == Entity.SelectedYAxisAlignmentZero.AlignmentType);
            }
            set {
                if (Entity != null)
                    Entity.SelectedYAxisAlignmentZero = value?.Entity;
                if (value == null || value.AlignmentType == AlignmentType.NoAlignment)
                {
                    this.UseYNormalization = false;
                }
            }
        }
        public AlignmentModel SelectedYAlignmentNormalize
        {
            get {
                return YAxisAlignmentNormalizeModels.First(m => m.AlignmentType == Entity.SelectedYAxisAlignmentNormalize.AlignmentType);
            }
            set { Entity.SelectedYAxisAlignmentNormalize = value?.Entity; }
        }

        public bool UseYNormalization
        {
            get { return Entity.UseYNormalization; }
            set { Entity.UseYNormalization = value; }
        }

        public bool IsNormalizationFeatureAvailable { get; }
        /// <summary>
        /// Normalization is active only when the flag is set and the normalize choice is not
        /// NoAlignment. Both conditions are needed, because the flag persists in the entity on its
        /// own.
        /// </summary>
        public bool IsYNormalizationActive => UseYNormalization && SelectedYAlignmentNormalize.AlignmentType != AlignmentType.NoAlignment;

        public AlignmentsModel(AlignmentsEntity entity, ReadOnlyCollection<AlignmentModel> xAxisAlignmentModels,
            ReadOnlyCollection<AlignmentModel> yAxisAlignmentZeroModels, ReadOnlyCollection<AlignmentModel> yAxisAlignmentNormalizeModels,
            IPreferredAlignments preferredAlignments, bool isNormalizationFeatureAvailable)
        {
            this.Entity = entity;
            this.PreferredAlignments = preferredAlignments;
            this.IsNormalizationFeatureAvailable = isNormalizationFeatureAvailable;

            this.XAxisAlignmentModels = xAxisAlignmentModels;
            this.YAxisAlignmentZeroModels = yAxisAlignmentZeroModels;
            this.YAxisAlignmentNormalizeModels = yAxisAlignmentNormalizeModels;
        }

        /// <summary>
        /// Defaults are applied only when there is at least one current curve.
        /// </summary>
        protected bool IsValidToUpdatePreferredAlignments => PreferredAlignments.CurrentCurves().Any();

        public void UpdateAlignments()
        {
            UpdateSelection();
        }

        /// <summary>
        /// This clears the detail on the currently selected choice of each axis. The unselected
        /// choices keep theirs.
        /// </summary>
        public virtual void RemoveAlignments()
        {
            if (SelectedXAlignment != null)
                SelectedXAlignment.SelectedAlignmentDetail = null;
            if (SelectedYAlignmentZero != null)
                SelectedYAlignmentZero.SelectedAlignmentDetail = null;
            if (SelectedYAlignmentNormalize != null)
                SelectedYAlignmentNormalize.SelectedAlignmentDetail = null;
        }

        /// <summary>
        /// Defaults run after both refresh passes, so SetDefaultIfNotSelected sees the details as
        /// they stand after them.
        /// </summary>
        protected virtual void UpdateSelection()
        {
            UpdateAligmentChoices();
            UpdateAligmentSelectedDetails();
            SetDefaultIfNotSelected();
        }

        /// <summary>
        /// Normalizing requires the normalize choice to offer at least one detail and a zero
        /// alignment other than NoAlignment.
        /// </summary>
        public virtual bool IsNormalizationPossible => SelectedYAlignmentNormalize.AlignmentDetailModels.Any() && SelectedYAlignmentZero.AlignmentType != AlignmentType.NoAlignment;

        protected void UpdateAligmentChoices()
        {
            foreach (AlignmentModel model in XAxisAlignmentModels)
                model.UpdateChoices();
            foreach (AlignmentModel model in YAxisAlignmentZeroModels)
                model.UpdateChoices();
            foreach (AlignmentModel model in YAxisAlignmentNormalizeModels)
                model.UpdateChoices();
        }

        protected void UpdateAligmentSelectedDetails()
        {
            foreach (AlignmentModel model in XAxisAlignmentModels)
                model.UpdateSelectedDetail();
            foreach (AlignmentModel model in YAxisAlignmentZeroModels)
                model.UpdateSelectedDetail();
            foreach (AlignmentModel model in YAxisAlignmentNormalizeModels)
                model.UpdateSelectedDetail();
        }

        /// <summary>
        /// Without a chosen detail, X and Y-zero fall back to the first choice in their lists.
        /// Normalize gets no fallback; normalization is switched off instead. With the lists built
        /// by AlignmentsModelFactory, index 0 is NoAlignment, so the Y-zero fallback also clears
        /// normalization through the setter.
        /// </summary>
        protected void SetDefaultIfNotSelected()
        {
            if (!IsValidToUpdatePreferredAlignments)
                return;
            if (SelectedXAlignment.SelectedAlignmentDetail == null)
                SelectedXAlignment = XAxisAlignmentModels[0];
            if (SelectedYAlignmentZero.SelectedAlignmentDetail == null)
                SelectedYAlignmentZero = YAxisAlignmentZeroModels[0];
            if (SelectedYAlignmentNormalize.SelectedAlignmentDetail == null)
            {
                this.UseYNormalization = false;
            }
        }


        /// <summary>
        /// An empty list yields true, because All over no elements is true.
        /// </summary>
        public bool CanAlignmentsBeAppliedToAll(List<ICurveModel> curves)
        {
            return curves.All(CanAlignmentsBeAppliedTo);
        }

        /// <summary>
        /// The normalize check runs only while normalization is active. When it is inactive, the
        /// normalize selection places no constraint on the curve.
        /// </summary>
        public virtual bool CanAlignmentsBeAppliedTo(ICurveModel curve)
        {
            return CanAlignmentBeApplied(curve, SelectedXAlignment, true) &&
                    CanAlignmentBeApplied(curve, SelectedYAlignmentZero, false) &&
                   (!IsYNormalizationActive || CanNormalizedAlignmentBeApplied(curve, SelectedYAlignmentNormalize));
        }

        /// <summary>
        /// A NoAlignment choice, or a choice with no detail picked yet, does not restrict the
        /// curve. Otherwise the detail's X or Y check decides, depending on isXAlignment.
        /// </summary>
        protected static bool CanAlignmentBeApplied(ICurveModel curve, AlignmentModel alignment, bool isXAlignment)
        {
            if (alignment.AlignmentType == AlignmentType.NoAlignment)
                return true;
            if (alignment.SelectedAlignmentDetail == null)
                return true;
            return isXAlignment ? alignment.SelectedAlignmentDetail.CanXAlignmentBeAppliedTo(curve) : alignment.SelectedAlignmentDetail.CanYAlignmentBeAppliedTo(curve);
        }

        /// <summary>
        /// Unlike CanAlignmentBeApplied, NoAlignment returns false here. A missing detail still
        /// returns true.
        /// </summary>
        protected static bool CanNormalizedAlignmentBeApplied(ICurveModel curve, AlignmentModel alignment)
        {
            if (alignment.AlignmentType == AlignmentType.NoAlignment)
                return false;
            if (alignment.SelectedAlignmentDetail == null)
                return true;
            return alignment.SelectedAlignmentDetail.CanYAlignmentBeAppliedTo(curve);
        }

        public float GetXAlignment(ICurveModel curveModel)
        {
            return SelectedXAlignment.GetXAlignment(curveModel);
        }

        /// <summary>
        /// This returns the same value as GetYAlignmentZero, but the two are separately
        /// overridable.
        /// </summary>
        public virtual float GetYAlignmentNormalizationZero(ICurveModel curveModel)
        {
            return SelectedYAlignmentZero.GetYAlignment(curveModel);
        }

        public virtual float GetYAlignmentZero(ICurveModel curveModel)
        {
            return SelectedYAlignmentZero.GetYAlignment(curveModel);
        }

        public float GetYAlignmentNorm(ICurveModel curveModel)
        {
            return SelectedYAlignmentNormalize.GetYAlignment(curveModel);
        }

        /// <summary>
        /// New entities start with normalization off. X is set to injection alignment, and every Y
        /// selection is set to report-point alignment.
        /// </summary>
        public static AlignmentsEntity CreateDefaultEntity()
        {
            return new AlignmentsEntity
            {
                UseYNormalization = false,
                SelectedXAxisAlignment = new AlignmentEntity { AlignmentType = AlignmentType.InjectionAlignment },
                SelectedYAxisAlignmentZero = new AlignmentEntity { AlignmentType = AlignmentType.ReportPointAlignment },
                SelectedYAxisAlignmentNormalize = new AlignmentEntity { AlignmentType = AlignmentType.ReportPointAlignment },
                SelectedYAxisAlignmentNormalizeZero = new AlignmentEntity { AlignmentType = AlignmentType.ReportPointAlignment },
            };
        }

        /// <summary>
        /// The result holds the normalization feature when normalization is active and is empty
        /// otherwise.
        /// </summary>
        public IEnumerable<Feature> GetUsedFeatures()
        {
            var features = new List<Feature>();
            if (IsYNormalizationActive)
                features.Add(new SensorgramFeature(SensorgramFeatureValue.Normalization));
            return features;
        }

    }
}
