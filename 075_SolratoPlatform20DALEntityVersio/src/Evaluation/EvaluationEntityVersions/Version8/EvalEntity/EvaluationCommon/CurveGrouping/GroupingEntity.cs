using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.CurveGrouping
{
    /// <summary>
    /// KnownType entries let GroupingChoices hold the derived choice types; new subclasses must be
    /// listed here.
    /// </summary>
    [DataContract]
    [KnownType(typeof(InjectionGroupingChoiceEntity))]
    [KnownType(typeof(UserDefinedVariableGroupingChoiceEntity))]
    public class GroupingEntity
    {
        /// <summary>
        /// Both collections are created here because their setters are private and callers only add
        /// to them.
        /// </summary>
        public GroupingEntity()
        {
            GroupingChoices = new List<GroupingChoiceEntity>();
            IsCurveGroupKeySelected = new Dictionary<string, bool>();
        }

        [DataMember]
        public List<GroupingChoiceEntity> GroupingChoices { get; private set; }

        /// <summary>
        /// Selection state per curve group key; a duplicate key throws on Add.
        /// </summary>
        [DataMember]
        public Dictionary<string, bool> IsCurveGroupKeySelected { get; private set; }

        // This generating-only field is used for the selection dialogs within the evaluation.
        // Thus it is intentially not stored within an evaluation file, but generated at run time, prior to the selection dialog.
        public List<InjectionGroupingType> InjectionGroupingTypes { get; set; }
    }
}
