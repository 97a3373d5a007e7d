/*
 * Extends a grouping choice with an injection grouping type, marked as a data member so it is
 * serialized with the base members.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.CurveGrouping
{
    /// <summary>
    /// Contains data to control grouping by an injection value.
    /// </summary>
    [DataContract]
    public class InjectionGroupingChoiceEntity : GroupingChoiceEntity
    {
        /// <summary>
        /// Passes the first two values to the base constructor and sets only the injection grouping
        /// type itself; IsEnabled keeps its default of false.
        /// </summary>
        public InjectionGroupingChoiceEntity(bool isIncluded, GroupingChoiceType groupingChoiceType, InjectionGroupingType injectionGroupingType)
            : base(isIncluded, groupingChoiceType)
        {
            InjectionGroupingType = injectionGroupingType;
        }

        [DataMember]
        public InjectionGroupingType InjectionGroupingType { get; set; }
    }
}
