/*
 * Injection grouping choice that also carries a user-defined variable key string. The constructor
 * passes its first three arguments down through InjectionGroupingChoiceEntity to
 * GroupingChoiceEntity, then stores the key.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveGrouping
{
    [DataContract]
    [Serializable]
    public class UserDefinedVariableGroupingChoiceEntity : InjectionGroupingChoiceEntity
    {
        public UserDefinedVariableGroupingChoiceEntity(bool isIncluded, GroupingChoiceType groupingChoiceType, 
													  InjectionGroupingType injectionGroupingType,
													  String userDefinedVariableKey) :
	        base ( isIncluded, groupingChoiceType, injectionGroupingType) 
        {
            UserDefinedVariableKey = userDefinedVariableKey ;
        }

        [DataMember]
        public String UserDefinedVariableKey { get; set; }
    }
}
