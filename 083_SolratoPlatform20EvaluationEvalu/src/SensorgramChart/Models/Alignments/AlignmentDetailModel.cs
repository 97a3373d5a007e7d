/*
 * Wraps an alignment detail entity and exposes its detail type, plus virtual checks that decide
 * whether X or Y alignment may be applied to curves. Subclasses can narrow the permissive defaults
 * given here.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments {
	public class AlignmentDetailModel {
		internal AlignmentDetailEntity Entity { get; set; }

		public AlignmentDetailType AlignmentDetailType {
			get { return Entity.AlignmentDetailType; }
		}

		public AlignmentDetailModel( AlignmentDetailEntity entity ) {
			Entity = entity;
		}

		/// <summary>
		/// Any() stops at the first element, so an empty sequence gives false and a null sequence
		/// throws.
		/// </summary>
		public virtual bool CanXAlignmentBeAppliedToAll( IEnumerable<ICurveModel> curves ) {
			return curves.Any();
		}

		public virtual bool CanYAlignmentBeAppliedToAll( IEnumerable<ICurveModel> curves ) {
			return curves.Any();
		}

		public virtual bool CanXAlignmentBeAppliedTo( ICurveModel curve ) {
			return true;
		}

		public virtual bool CanYAlignmentBeAppliedTo( ICurveModel curve ) {
			return true;
		}
	}
}
