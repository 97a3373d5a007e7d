using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.VariableEdit
{
    /// <summary>
    /// A shown column of the variable edit grid, by headings and optional user-defined variable.
    /// </summary>
    public class ColumnDescriptionEntity
    {
        public string MajorHeading { get; set; }

        public string MinorHeading { get; set; }

        public UserDefinedVariableColumnEntity UserDefinedVariableColumnEntity { get; set; }
    }

    public class EditedConcentrationUnitEntity
    {
        public Guid RunId { get; set; }

        public ConcentrationUnitTypeDal UnitType { get; set; }
    }

    /// <summary>
    /// Records a step change of a run, holding both the original and the new step.
    /// </summary>
    public class EditedStepEntity
    {
        public Guid RunId { get; set; }

        public StepEntity Original { get; set; }

        public StepEntity NewValue { get; set; }
    }

    /// <summary>
    /// An edit for one chip spot of a run, found by flow cell and channel.
    /// </summary>
    public class EvaluationPropertiesChipSpotEntity
    {
        public Guid RunId { get; set; }

        public FlowCellTypeDal FlowCell { get; set; }

        public int Channel { get; set; }

        public bool Included { get; set; }

        public SensorgramTypeDal CurveType { get; set; }

        public string Ligand { get; set; }

        /// <summary>
        /// Null means no ligand weight is set.
        /// </summary>
        public int? LigandWeight { get; set; }
    }

    /// <summary>
    /// Represents edits made to the injection variables.
    /// </summary>
    public class InjectionDataEditEntity
    {
        /// <summary>
        /// Gets or sets which type of variable edit this is.
        /// </summary>
        /// <value>The variable edit type.</value>
        public VariableEditType VariableEditType { get; set; }

        /// <summary>
        /// Gets or sets whether the data type is a numeric value or not.
        /// If <see cref="IsNumeric"/> is true then the numeric value can be found in <see cref="NumericValue"/>;
        /// otherwise the string value can be found in <see cref="TextValue"/>.
        /// </summary>
        /// <value>True if the value is numeric.</value>
        public bool IsNumeric { get; set; }

        /// <summary>
        /// Gets or sets the float value.
        /// </summary>
        /// <value>The float value.</value>
        public float? NumericValue { get; set; }

        /// <summary>
        /// Gets or sets the string value.
        /// </summary>
        /// <value>The string value.</value>
        public string TextValue { get; set; }

        /// <summary>
        /// Gets or sets the integer value.
        /// </summary>
        /// <value>The integer value.</value>
        public int IntegerValue { get; set; }

        /// <summary>
        /// Gets or sets user variable index.
        /// </summary>
        /// <value>The user variable index.</value>
        public int UserVariableIndex { get; set; }

        /// <summary>
        /// Gets or sets the name of the injected variable.
        /// </summary>
        /// <value>The name of the injected variable.</value>
        public string VariableName { get; set; }
    }

    /// <summary>
    /// Represents any user edits made to a variable.
    /// Edits some of the text-values for an individual curve.
    /// </summary>
    public class InjectionEditEntity
    {
        /// <summary>
        /// Gets or sets the curve key.
        /// </summary>
        /// <value>The curve key.</value>
        public string CurveKey { get; set; }

        /// <summary>
        /// Gets or sets the injection type and index and sub index entity.
        /// </summary>
        /// <value>The injection type and index and sub index entity.</value>
        public InjectionTypeAndIndexAndSubIndexEntity InjectionTypeAndIndexAndSubIndexAndSubIndexEntity { get; set; }

        /// <summary>
        /// Gets or sets the injection data entity list.
        /// It stores the edits made to the injected variables.
        /// </summary>
        /// <value>The injection data entity list.</value>
        public List<InjectionDataEditEntity> InjectionDataEditEntities { get; set; }
    }

    /// <summary>
    /// Name and purpose of a step, stored as old and new values in EditedStepEntity.
    /// </summary>
    public class StepEntity
    {
        public string Name { get; set; }

        public StepPurposeTypeDal Purpose { get; set; }
    }

    /// <summary>
    /// Identifies a user-defined variable by injection position and name, and whether it is
    /// numeric.
    /// </summary>
    public class UserDefinedVariableColumnEntity
    {
        public InjectionTypeAndIndexAndSubIndexEntity InjectionTypeAndIndexAndSubIndexEntity { get; set; }

        public string VariableName { get; set; }

        public bool IsNumeric { get; set; }
    }

    /// <summary>
    /// Represents the collection of user edits.
    /// Used for result table gridview and also to store the injection edits.
    /// </summary>
    public class VariableEditEntity
    {
        /// <summary>
        /// Every list starts empty, so a new edit set holds no edits and readers need no null
        /// check.
        /// </summary>
        public VariableEditEntity()
        {
            this.InjectionEditEntities = new List<InjectionEditEntity>();
            this.EditedConcentrationUnit = new List<EditedConcentrationUnitEntity>();
            this.EditedSteps = new List<EditedStepEntity>();
            this.ShownColumns = new List<ColumnDescriptionEntity>();
            this.ChipSpotEdits = new List<EvaluationPropertiesChipSpotEntity>();
        }

        public List<InjectionEditEntity> InjectionEditEntities { get; set; }

        public List<EditedConcentrationUnitEntity> EditedConcentrationUnit { get; set; }

        public List<EditedStepEntity> EditedSteps { get; set; }

        public List<ColumnDescriptionEntity> ShownColumns { get; set; }

        public List<EvaluationPropertiesChipSpotEntity> ChipSpotEdits { get; set; }

        /// <summary>
        /// Chip spots without an entry in ChipSpotEdits use this as their included state.
        /// </summary>
        public bool IncludeAllChipSpotsAsDefault { get; set; }
    }
}
