/*
 * Serializable grouping state: a list of grouping choices and a map from each curve group key to
 * its selected flag. The KnownType entries let the data contract serializer carry both derived
 * choice types inside GroupingChoices.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveGrouping
{
    [DataContract]
    [KnownType(typeof(UserDefinedVariableGroupingChoiceEntity))]
    [KnownType(typeof(InjectionGroupingChoiceEntity))]
    public class GroupingEntity
    {
        /// <summary>
        /// Gives code-built instances empty collections; DataContractSerializer does not run this
        /// constructor and fills both members from the data instead.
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
        /// This list is not a DataMember, so the data contract serializer neither writes nor reads
        /// it.
        /// </summary>
        public List<InjectionGroupingType> InjectionGroupingTypes { get; set; }
    }
}
