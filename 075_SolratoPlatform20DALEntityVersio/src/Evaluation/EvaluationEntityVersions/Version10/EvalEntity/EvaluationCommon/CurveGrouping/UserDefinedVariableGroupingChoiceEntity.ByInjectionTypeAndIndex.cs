/*
 * Grouping choice keyed by an injection type-and-index object. That type comes in through the
 * Version15 injection namespace imported above, not the Version10 CurveInjection one.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.Common.InjectionEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.CurveGrouping
{
    [DataContract]
    public class UserDefinedVariableGroupingChoiceEntity : GroupingChoiceEntity
    {
        /// <summary>
        /// The base constructor sets the inclusion flag and choice type; IsEnabled is left false.
        /// </summary>
        public UserDefinedVariableGroupingChoiceEntity(bool isIncluded, GroupingChoiceType groupingChoiceType, InjectionTypeAndIndexEntity injectionTypeAndIndexEntity)
            : base(isIncluded, groupingChoiceType)
        {
            InjectionTypeAndIndexEntity = injectionTypeAndIndexEntity;
        }

        [DataMember]
        public InjectionTypeAndIndexEntity InjectionTypeAndIndexEntity { get; set; }
    }
}
