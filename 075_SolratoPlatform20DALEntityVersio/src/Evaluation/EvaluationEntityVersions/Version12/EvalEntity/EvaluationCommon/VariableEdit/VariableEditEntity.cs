using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.VariableEdit
{
    /// <summary>
    /// Variable edit
    /// </summary>
    /// <remarks>Added in version 12.0</remarks>
    public class VariableEditEntity
    {
        /// <summary>
        /// Collection of edited values per curve
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public List<InjectionEditEntity> InjectionEditEntities { get; set; }
       
        /// <summary>
        /// The changes made to the concentration unit of a run.
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public List<EditedConcentrationUnitEntity> EditedConcentrationUnit { get; set; }

        /// <summary>
        /// A collection of step editing entities of changed steps.
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public List<EditedStepEntity> EditedSteps { get; set; }

        /// <summary>
        /// List of shown columns in variable edit table
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public List<ColumnDescriptionEntity> ShownColumns { get; set; }

        /// <summary>
        /// Gets or sets all the chip-spot edits.
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public List<EvaluationPropertiesChipSpotEntity> ChipSpotEdits { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether all new chip-spots will be included automatically (default) or if the flag is stored on DB
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public bool IncludeAllChipSpotsAsDefault { get; set; }

        /// <summary>
        /// ctor to fix null reference
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public VariableEditEntity()
        {
            // All five lists start empty rather than null so callers can enumerate and add edits
            // without null checks. IncludeAllChipSpotsAsDefault is left false here.
            InjectionEditEntities = new List<InjectionEditEntity>();
            EditedConcentrationUnit = new List<EditedConcentrationUnitEntity>();
            EditedSteps = new List<EditedStepEntity>();
            ShownColumns = new List<ColumnDescriptionEntity>();
            ChipSpotEdits = new List<EvaluationPropertiesChipSpotEntity>();

        }
    }
}
