/*
 * Wraps a stored curve group entity with a fixed list of its curve models and one curve chosen for
 * comparison. Key and selection state read from and write to the entity. Equality and hashing use
 * only the group key, so two models with the same key count as one in set operations.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models
{
    public class CurveGroupModel : ICurveGroupModel
    {
        private readonly ReadOnlyCollection<ICurveModel> _curves;

        /// <summary>
        /// Copies the curves into a read-only list, so later changes to the caller's sequence are
        /// not seen here; the comparison curve is the first one, or null when the list is empty.
        /// </summary>
        public CurveGroupModel(CurveGroupEntity entity, IEnumerable<ICurveModel> curves)
        {
            Entity = entity;
            _curves = curves.ToList().AsReadOnly();
            CurveToCompare = _curves.FirstOrDefault();
        }

        public CurveGroupModel(CurveGroupEntity entity, IEnumerable<ICurveModel> curves, ICurveModel curveToCompare)
        {
            Entity = entity;
            _curves = curves.ToList().AsReadOnly();
            CurveToCompare = curveToCompare;
        }

        public CurveGroupEntity Entity { get; }
        public string GroupKey => Entity.GroupKey;
        public string LongGroupKey => Entity.LongGroupKey;

        public bool IsSelected
        {
            get { return Entity.IsSelected; }
            set { Entity.IsSelected = value; }
        }

        /// <summary>
        /// Returns true when no curves are given, so a group with no old counterpart counts as
        /// changed.
        /// </summary>
        public bool AnyCurvesDiffer(IEnumerable<ICurveModel> curves)
        {
            return curves == null || AllCurves.NotIntersect(curves).Any();
        }

        public IEnumerable<ICurveModel> Curves => _curves;
        public IEnumerable<ICurveModel> AllCurves => Curves;
        public ICurveModel CurveToCompare { get; }

        public override bool Equals(object obj)
        {
            return obj is CurveGroupModel other && string.Equals(GroupKey, other.GroupKey);
        }

        public override int GetHashCode()
        {
            return GroupKey.GetHashCode();
        }

        /// <summary>
        /// The clone gets its own curve list but shares the same entity, so a selection change
        /// shows in both; its comparison curve is reset to the first curve.
        /// </summary>
        public CurveGroupModel ShallowClone()
        {
            var curves = new List<ICurveModel>();
            curves.AddRange(Curves);

            return new CurveGroupModel(Entity, curves);
        }
    }
}
