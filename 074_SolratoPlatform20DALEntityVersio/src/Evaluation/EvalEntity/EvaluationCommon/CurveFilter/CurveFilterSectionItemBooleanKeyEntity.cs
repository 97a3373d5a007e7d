/*
 * Curve filter section key whose value is a boolean.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter
{
    using System.Runtime.Serialization;
    using Solrato.Platform20.DAL.Entity.Version;

    [DataContract]
    public class CurveFilterSectionItemBooleanKeyEntity : CurveFilterSectionItemKeyEntity
    {
        [DataMember]
        public bool Value { get; set; }

        public CurveFilterSectionItemBooleanKeyEntity(bool value)
        {
            Value = value;
        }

        /// <summary>
        /// Runs the constructor, then sets the inherited IsMissingInjection through an object
        /// initializer, so the returned key carries both values. DataContractSerializer does not
        /// call constructors, so a key read from data gets Value from that data alone.
        /// </summary>
        public static CurveFilterSectionItemBooleanKeyEntity CreateCurveFilterSectionItemBooleanKeyEntity(bool value, bool isMissingInjection)
        {
            return new CurveFilterSectionItemBooleanKeyEntity(value)
                   {
                       IsMissingInjection = isMissingInjection
                   };
        }
    }
}
