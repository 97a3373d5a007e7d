/*
 * Abstract base for an alignment that owns an alignment entity and a list of detail models, one of
 * which can be selected. Subclasses supply the detail list, the selection, the choice updates and
 * the per-curve X and Y alignment values. The all-curves checks delegate to the selected detail
 * and return false when none is selected, so callers need no null check of their own.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments {
	public abstract class AlignmentModel {
		public abstract ReadOnlyCollection<AlignmentDetailModel> AlignmentDetailModels { get; }
		public abstract AlignmentDetailModel SelectedAlignmentDetail { get; set; }
		public abstract void UpdateChoices();
		public abstract void Initialize();
		public abstract void UpdateSelectedDetail();
		public abstract void TrySetDetails( AlignmentDetailModel details );
		public abstract float GetXAlignment( ICurveModel curveModel );
		public abstract float GetYAlignment( ICurveModel curveModel );

		/// <summary>
		/// The entity is stored as given, and AlignmentType reads through to it, so a null entity
		/// only fails once AlignmentType is read.
		/// </summary>
		protected AlignmentModel( AlignmentEntity entity ) {
			Entity = entity;
		}

		public AlignmentEntity Entity { get; internal set; }

		public AlignmentType AlignmentType {
			get { return Entity.AlignmentType; }
		}

		public virtual bool CanXAlignmentsBeAppliedToAllCurves( IEnumerable<ICurveModel> curves ) {
			return SelectedAlignmentDetail != null && SelectedAlignmentDetail.CanXAlignmentBeAppliedToAll( curves );
		}

		public virtual bool CanYAlignmentsBeAppliedToAllCurves( IEnumerable<ICurveModel> curves ) {
			return SelectedAlignmentDetail != null && SelectedAlignmentDetail.CanYAlignmentBeAppliedToAll( curves );
		}
	}
}
