using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveFilter
{
    /// <summary>
    /// Entity object that contains all parameters which may be included in a section item
    /// </summary>
    [DataContract]
    public class CurveFilterSectionItemStringKeyEntity : CurveFilterSectionItemKeyEntity
    {
        /// <summary>
        /// The constructor sets only Value, so IsMissingInjection stays false. The value is stored
        /// as given, including null or an empty string.
        /// </summary>
        public CurveFilterSectionItemStringKeyEntity(string value)
        {
            Value = value;
        }

        /// <summary>
        /// Create CurveFilterSectionItemStringKeyEntity
        /// </summary>
        /// <param name="value">string</param>
        /// <param name="isMissingInjection">bool</param>
        /// <returns>CurveFilterSectionItemStringKeyEntity</returns>
        public static CurveFilterSectionItemStringKeyEntity CreateCurveFilterSectionItemStringKeyEntity(string value,
                                                                                                        bool
                                                                                                            isMissingInjection)
        {
            // This factory is the public way to build a string key with the missing-injection flag
            // set, because the flag's setter is internal.
            return new CurveFilterSectionItemStringKeyEntity(value) {IsMissingInjection = isMissingInjection};
        }

        /// <summary>
        /// Value may be null. Any comparison of string keys must therefore allow for a null Value.
        /// </summary>
        [DataMember]
        public string Value { get; set; }
    }
}
