using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.VariableEdit
{
    /// <summary>
    /// Records a step edit for one run, keeping both the original and the new content so the change
    /// can be matched and applied again.
    /// </summary>
    public class EditedStepEntity
    {
        public Guid RunId { get; set; }
        public StepEntity Original { get; set; }
        public StepEntity NewValue { get; set; }
    }

    /// <summary>
    /// Holds the inclusion state of one channel on one flow cell of a run; the curve type and
    /// ligand fields only narrow which curves the edit applies to.
    /// </summary>
    public class EvaluationPropertiesChipSpotEntity
    {
        public Guid RunId { get; set; }
        public FlowCellTypeDal FlowCell { get; set; }
        public int Channel { get; set; }
        public bool Included { get; set; }

        //These properties are needed to filter the curves. Not necessarily set.
        public SensorgramTypeDal CurveType { get; set; }
        public string Ligand { get; set; }
        /// <summary>
        /// Null means no ligand weight was stored, which differs from a weight of zero.
        /// </summary>
        public int? LigandWeight { get; set; }
    }

    /// <summary>
    /// One edited value of an injection variable; IsNumeric decides whether NumericValue or
    /// TextValue carries the value.
    /// </summary>
    public class InjectionDataEditEntity
    {
        public VariableEditType VariableEditType { get; set; }
        public bool IsNumeric { get; set; }
        /// <summary>
        /// Nullable so that an empty numeric entry can be told apart from zero.
        /// </summary>
        public float? NumericValue { get; set; }
        public string TextValue { get; set; }
        public int IntegerValue { get; set; }
        public int UserVariableIndex { get; set; }
        public string VariableName { get; set; }
    }

    /// <summary>
    /// Groups the value edits for one injection of the curve named by CurveKey.
    /// </summary>
    public class InjectionEditEntity
    {
        public string CurveKey { get; set; }
        public Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.CurveInjection.InjectionTypeAndIndexAndSubIndexEntity InjectionTypeAndIndexAndSubIndexAndSubIndexEntity { get; set; }
        public System.Collections.Generic.List<InjectionDataEditEntity> InjectionDataEditEntities { get; set; }
    }

    /// <summary>
    /// Represents the content of a step.
    /// </summary>
    public class StepEntity
    {
        /// <summary>
        /// Name of step.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Purpose of step.
        /// </summary>
        public StepPurposeTypeDal Purpose { get; set; }
    }

    /// <summary>
    /// Holds an entity that can uniquely identify a user defined variable column by description.
    /// </summary>
    public class UserDefinedVariableColumnEntity
    {
        /// <summary>
        /// Gets or sets the injection type, index and subindex.
        /// </summary>
        public Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.CurveInjection.InjectionTypeAndIndexAndSubIndexEntity InjectionTypeAndIndexAndSubIndexEntity { get; set; }

        /// <summary>
        /// Gets or sets the variable name
        /// </summary>
        public string VariableName { get; set; }

        /// <summary>
        /// Gets or sets whether this is a numeric subjectioninjection.
        /// </summary>
        public bool IsNumeric { get; set; }
    }

    /// <summary>
    /// Contains all data needed to do a regular variable edit like injectoin renaming etc.
    /// </summary>
    public class VariableEditEntity
    {
        public VariableEditEntity()
        {
            // The constructor starts every list empty, so a new edit can be filled without null
            // checks; a deserializer that skips constructors may still leave them null.
            InjectionEditEntities = new System.Collections.Generic.List<InjectionEditEntity>();
            EditedConcentrationUnit = new System.Collections.Generic.List<EditedConcentrationUnitEntity>();
            EditedSteps = new System.Collections.Generic.List<EditedStepEntity>();
            ShownColumns = new System.Collections.Generic.List<ColumnDescriptionEntity>();
            ChipSpotEdits = new System.Collections.Generic.List<EvaluationPropertiesChipSpotEntity>();
        }

        public System.Collections.Generic.List<InjectionEditEntity> InjectionEditEntities { get; set; }
        public System.Collections.Generic.List<EditedConcentrationUnitEntity> EditedConcentrationUnit { get; set; }
        public System.Collections.Generic.List<EditedStepEntity> EditedSteps { get; set; }
        public System.Collections.Generic.List<ColumnDescriptionEntity> ShownColumns { get; set; }
        public System.Collections.Generic.List<EvaluationPropertiesChipSpotEntity> ChipSpotEdits { get; set; }
        /// <summary>
        /// Decides whether chip spots without an entry in ChipSpotEdits count as included.
        /// </summary>
        public bool IncludeAllChipSpotsAsDefault { get; set; }
    }
}
