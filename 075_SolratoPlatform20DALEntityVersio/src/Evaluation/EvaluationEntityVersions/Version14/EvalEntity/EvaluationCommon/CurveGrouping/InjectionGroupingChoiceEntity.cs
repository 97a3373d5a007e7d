/*
 * Grouping choice extended with an injection grouping type. The constructor passes the include
 * flag and choice type to the base, then stores the injection grouping type; IsEnabled stays
 * false.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveGrouping
{
    [DataContract]
    [Serializable]
    public class InjectionGroupingChoiceEntity : GroupingChoiceEntity
    {
        public InjectionGroupingChoiceEntity(bool isIncluded, GroupingChoiceType groupingChoiceType, InjectionGroupingType injectionGroupingType) :
	        base( isIncluded, groupingChoiceType)
        {
            InjectionGroupingType = injectionGroupingType ;
        }

        [DataMember]
        public InjectionGroupingType InjectionGroupingType { get; set; }
    }
}
