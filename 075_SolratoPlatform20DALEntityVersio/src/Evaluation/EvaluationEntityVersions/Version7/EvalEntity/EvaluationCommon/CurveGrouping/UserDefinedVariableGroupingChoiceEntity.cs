/*
 * Grouping choice by a user-defined variable. It passes the included flag, choice type and
 * injection grouping type to InjectionGroupingChoiceEntity and adds the variable key as a data
 * member.
 */
using System.Runtime.Serialization;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.CurveGrouping
{

    [DataContract]
    public class UserDefinedVariableGroupingChoiceEntity : InjectionGroupingChoiceEntity
    {
        public UserDefinedVariableGroupingChoiceEntity(bool isIncluded, GroupingChoiceType groupingChoiceType, InjectionGroupingType injectionGroupingType, string userDefinedVariableKey) : base(isIncluded, groupingChoiceType, injectionGroupingType)
        {
            UserDefinedVariableKey = userDefinedVariableKey;
        }


        [DataMember]
        public string UserDefinedVariableKey { get; set; }
    }
}
