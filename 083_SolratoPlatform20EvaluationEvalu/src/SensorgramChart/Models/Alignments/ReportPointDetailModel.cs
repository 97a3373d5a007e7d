/*
 * Wraps one report point detail entity as a selectable alignment choice, and answers whether
 * aligning on its report point works for given curves. The key is read from and written to the
 * entity, so the entity stays the single store. Two models are equal when they share runtime type,
 * report point type and injection, which lets choices from a rebuilt list match earlier ones.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments
{
    public class ReportPointDetailModel : AlignmentDetailModel
    {
        public ReportPointDetailEntity ReportPointEntity { get; private set; }

        public ReportPointDetailModel([NotNull]ReportPointDetailEntity entity)
            : base(entity)
        {
            ReportPointEntity = entity;
            ReportPointKey = new ReportPointDataModelKey(ReportPointEntity.ReportPointKeyEntity);
        }

        /// <summary>
        /// Each read builds a new key object from the entity, and setting null clears the entity's
        /// key.
        /// </summary>
        public ReportPointDataModelKey ReportPointKey
        {
            get
            {
                return new ReportPointDataModelKey(ReportPointEntity.ReportPointKeyEntity);
            }
            set
            {
                ReportPointEntity.ReportPointKeyEntity = value?.Entity;
            }
        }

        /// <summary>
        /// An empty curve set gives true.
        /// </summary>
        public override bool CanXAlignmentBeAppliedToAll(IEnumerable<ICurveModel> curves)
        {
            return curves.All(CanXAlignmentBeAppliedTo);
        }

        public override bool CanYAlignmentBeAppliedToAll(IEnumerable<ICurveModel> curves)
        {
            return curves.All(CanYAlignmentBeAppliedTo);
        }

        public override bool CanXAlignmentBeAppliedTo([NotNull] ICurveModel curve)
        {
            // X alignment needs only that the curve has a report point with an equal key.
            return curve.ReportPoints.Keys.Any(rpk => rpk.Equals(ReportPointKey));
        }

        public override bool CanYAlignmentBeAppliedTo([NotNull] ICurveModel curve)
        {
            if (!CanXAlignmentBeAppliedTo(curve))
                return false;

            // Y alignment also needs that report point to carry an absolute response, since the Y
            // offset is taken from it.
            return curve.ReportPoints.GetReportPoint(ReportPointKey).AbsoluteResponse != null;
        }

        /// <summary>
        /// Compares the report point type and the injection only; the named sub-injection is not
        /// part of this equality.
        /// </summary>
        protected bool Equals(ReportPointDetailModel other)
        {
            return Equals(ReportPointEntity.ReportPointKeyEntity.ReportPointType, other.ReportPointEntity.ReportPointKeyEntity.ReportPointType) &&
                   InjectionEquals(ReportPointEntity.ReportPointKeyEntity.InjectionTypeAndIndexAndSubIndexEntity, other.ReportPointEntity.ReportPointKeyEntity.InjectionTypeAndIndexAndSubIndexEntity);
        }

        static bool InjectionEquals(InjectionTypeAndIndexAndSubIndexEntity thisInjection, InjectionTypeAndIndexAndSubIndexEntity otherInjection)
        {
            // The same reference, including both null, counts as equal, while exactly one null
            // does not.
            if (thisInjection == otherInjection)
                return true;
            if (thisInjection == null || otherInjection == null)
                return false;

            // Injections match when sub-injection count, sub-injection index, injection index and
            // injection type all agree.
            return Equals(thisInjection.SubInjectionCount, otherInjection.SubInjectionCount) &&
                   Equals(thisInjection.SubInjectionIndex, otherInjection.SubInjectionIndex) &&
                   Equals(thisInjection.InjectionTypeAndIndexEntity.Index, otherInjection.InjectionTypeAndIndexEntity.Index) &&
                   Equals(thisInjection.InjectionTypeAndIndexEntity.InjectionType, otherInjection.InjectionTypeAndIndexEntity.InjectionType);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // The exact type check keeps a derived model from equalling a base one.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((ReportPointDetailModel)obj);
        }

        public override int GetHashCode()
        {
            return ReportPointEntity?.GetHashCode() ?? 0;
        }
    }
}
