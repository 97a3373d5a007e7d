/*
 * Curve filter section key whose value is a primary and secondary flow cell pair. It is built the
 * same way as the boolean key.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter
{
    using System.Runtime.Serialization;
    using Solrato.Platform20.DAL.Entity.Version;
    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.DataEntities;

    [DataContract]
    public class CurveFilterSectionItemFlowCellKeyEntity : CurveFilterSectionItemKeyEntity
    {
        [DataMember]
        public FlowCellEntity Value { get; set; }

        public CurveFilterSectionItemFlowCellKeyEntity(FlowCellEntity value)
        {
            Value = value;
        }

        /// <summary>
        /// Constructs the key with the given flow cell entity, kept by reference and possibly null,
        /// then sets the inherited IsMissingInjection flag. FlowCellEntity itself carries no
        /// contract attributes.
        /// </summary>
        public static CurveFilterSectionItemFlowCellKeyEntity CreateCurveFilterSectionItemFlowCellKeyEntity(FlowCellEntity value, bool isMissingInjection)
        {
            return new CurveFilterSectionItemFlowCellKeyEntity(value)
                   {
                      IsMissingInjection = isMissingInjection
                   };
        }
    }
}
