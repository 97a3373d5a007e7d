using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveGrouping
{
    [DataContract]
    [KnownType(typeof(InjectionGroupingChoiceEntity))]
    [KnownType(typeof(UserDefinedVariableGroupingChoiceEntity))]
    public class GroupingEntity
    {
        /// <summary>
        /// Collections are created here and have private setters, so callers fill them but never
        /// replace them.
        /// </summary>
        public GroupingEntity()
        {
            GroupingChoices = new List<GroupingChoiceEntity>();
            IsCurveGroupKeySelected = new Dictionary<string, bool>();
        }

        [DataMember]
        public List<GroupingChoiceEntity> GroupingChoices { get; private set; }

        /// <summary>
        /// A group key missing from this map has no stored selection.
        /// </summary>
        [DataMember]
        /// <summary> Key: CurveGroupEntity.GroupKey, Value: IsSelected</summary>
        public Dictionary<string, bool> IsCurveGroupKeySelected { get; private set; }

        /// <summary>
        /// This property is not set by model entity manager, but is used in the view model.
        /// </summary>
        public List<InjectionGroupingType> InjectionGroupingTypes { get; set; }
    }
}
