/*
 * Holds a grouping as a list of choices and a map from curve group key to selection flag, both
 * created empty by the constructor. The KnownType attributes let the choices list hold the listed
 * derived choice types when written by the data-contract serializer.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.CurveGrouping
{
    /// <summary>
    /// Describes a grouping also telling which grouping choices are enabled. 
    /// </summary>
    [DataContract]
    [KnownType(typeof(InjectionGroupingChoiceEntity))]
    [KnownType(typeof(UserDefinedVariableGroupingChoiceEntity))]
    public class GroupingEntity
    {
        /// <summary>
        /// The data-contract serializer does not run this constructor, so after reading, both
        /// collections come from the serialized data.
        /// </summary>
        public GroupingEntity()
        {
            GroupingChoices = new List<GroupingChoiceEntity>();
            IsCurveGroupKeySelected = new Dictionary<string, bool>();
        }

        [DataMember]
        public List<GroupingChoiceEntity> GroupingChoices { get; private set; }
        [DataMember]
        public Dictionary<string, bool> IsCurveGroupKeySelected { get; private set; }

        /// <summary>
        /// Has no DataMember attribute, so the data-contract serializer neither writes nor reads
        /// it, and no constructor assigns it.
        /// </summary>
        public List<InjectionGroupingType> InjectionGroupingTypes { get; set; }
    }
}
