using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit
{
    /// <summary>
    /// Variable Edit Entity. Handles variable information
    /// </summary>
    public class VariableEditEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VariableEditEntity"/> class.
        /// </summary>
        public VariableEditEntity()
        {
            // Every list starts empty, not null, so an entity with no edits can be enumerated and
            // appended to directly. Deserialization that skips constructors, or assignments
            // through the public setters, can still leave these null.
            InjectionEditEntities = new List<InjectionEditEntity>();
            EditedConcentrationUnit = new List<EditedConcentrationUnitEntity>();
            EditedSteps = new List<EditedStepEntity>();
            ShownColumns = new List<ColumnDescriptionEntity>();
            // IncludeAllChipSpotsAsDefault is not set here, so it starts false.
            ChipSpotEdits = new List<EvaluationPropertiesChipSpotEntity>();
        }

        /// <summary>
        /// Gets or sets injectionEditEntities.
        /// </summary>
        public List<InjectionEditEntity> InjectionEditEntities { get; set; }
        /// <summary>
        /// Gets or sets editedConcentrationUnit.
        /// </summary>
        public List<EditedConcentrationUnitEntity> EditedConcentrationUnit { get; set; }
        /// <summary>
        /// Gets or sets editedSteps.
        /// </summary>
        public List<EditedStepEntity> EditedSteps { get; set; }
        /// <summary>
        /// Gets or sets shownColumns.
        /// </summary>
        public List<ColumnDescriptionEntity> ShownColumns { get; set; }
        /// <summary>
        /// Gets or sets chipSpotEdits.
        /// </summary>
        public List<EvaluationPropertiesChipSpotEntity> ChipSpotEdits { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether includeAllChipSpotsAsDefault.
        /// </summary>
        public bool IncludeAllChipSpotsAsDefault { get; set; }
    }
}
