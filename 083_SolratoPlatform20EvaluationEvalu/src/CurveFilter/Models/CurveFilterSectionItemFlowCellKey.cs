/*
 * Filter item key holding a FlowCellModel, stored as an entity and converted back with ToModel
 * whenever Value is read. A missing-injection key still needs a flow cell model, which is stored
 * but hidden by ToString. Equality checks both the value, using FlowCellModel's == operator, and
 * the missing flag. The hash uses only the value, and sorting follows FlowCellModel's own
 * ascending order.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models
{
    public class CurveFilterSectionItemFlowCellKey : CurveFilterSectionItemKey
    {
        public CurveFilterSectionItemFlowCellKey(CurveFilterSectionItemFlowCellKeyEntity entity) : base(entity)
        {
        }

        public CurveFilterSectionItemFlowCellKey(FlowCellModel key) : this(key, false)
        {
        }

        private CurveFilterSectionItemFlowCellKey(FlowCellModel key, bool isMissingInjection) : this(
            CurveFilterSectionItemFlowCellKeyEntity.CreateCurveFilterSectionItemFlowCellKeyEntity(key.ToEntity(),
                isMissingInjection))
        {
        }

        /// <summary>
        /// The supplied flow cell becomes the stored value, so it still takes part in equality,
        /// hashing and sorting.
        /// </summary>
        public static CurveFilterSectionItemFlowCellKey CreateMissingInjectionKey(FlowCellModel flowCellDummy)
        {
            return new CurveFilterSectionItemFlowCellKey(flowCellDummy, true);
        }

        private CurveFilterSectionItemFlowCellKeyEntity FlowCellEntity =>
            (CurveFilterSectionItemFlowCellKeyEntity)Entity;

        public override bool IsMissingValue => false;

        /// <summary>
        /// Each read runs the entity's ToModel conversion, so equality, hashing and comparison all
        /// go through that conversion.
        /// </summary>
        public FlowCellModel Value => FlowCellEntity.Value.ToModel();

        protected bool Equals(CurveFilterSectionItemFlowCellKey other)
        {
            return other != null && Value == other.Value && IsMissingInjection == other.IsMissingInjection;
        }

        public override bool Equals(object obj)
        {
            return obj is CurveFilterSectionItemFlowCellKey other && Equals(other);
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public override int CompareTo(CurveFilterSectionItemKey other)
        {
            // Ascending order, the opposite of the boolean key's order. Keys of a different type
            // compare as equal (0).
            return other is not CurveFilterSectionItemFlowCellKey castedOther ? 0 : Value.CompareTo(castedOther.Value);
        }

        public override string ToString()
        {
            return IsMissingInjection ? MissingInjectionDisplayString : Value.ToString();
        }
    }
}
