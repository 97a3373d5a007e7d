/*
 * A curve filter key holding a string value. A static factory builds one with both the value and
 * the missing-injection flag.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.CurveFilter
{
    using System.Runtime.Serialization;

    [DataContract]
    public class CurveFilterSectionItemStringKeyEntity : CurveFilterSectionItemKeyEntity
    {
        /// <summary>
        /// The only constructor takes the value, so the class has no parameterless constructor.
        /// DataContractSerializer does not need one.
        /// </summary>
        public CurveFilterSectionItemStringKeyEntity(string value)
        {
            this.Value = value;
        }

        /// <summary>
        /// The object initializer can set IsMissingInjection because the internal setter is visible
        /// here. External callers have to go through this factory.
        /// </summary>
        public static CurveFilterSectionItemStringKeyEntity CreateCurveFilterSectionItemStringKeyEntity(string value,
            bool isMissingInjection)
        {
            return new CurveFilterSectionItemStringKeyEntity(value)
            {
                IsMissingInjection = isMissingInjection
            };
        }

        [DataMember]
        public string Value { get; set; }
    }
}
