/*
 * Collects the variable edit state: injection value edits, edited concentration units, edited
 * steps, shown columns, chip spot edits, and whether all chip spots are included by default.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.VariableEdit
{
    public class VariableEditEntity
    {
        /// <summary>
        /// Every list starts empty so callers can add items without null checks, though the public
        /// setters still allow replacing a list with null. IncludeAllChipSpotsAsDefault starts
        /// false.
        /// </summary>
        public VariableEditEntity()
        {
            InjectionEditEntities = new List<InjectionEditEntity>();
            EditedConcentrationUnit = new List<EditedConcentrationUnitEntity>();
            EditedSteps = new List<EditedStepEntity>();
            ShownColumns = new List<ColumnDescriptionEntity>();
            ChipSpotEdits = new List<EvaluationPropertiesChipSpotEntity>();
        }

        public List<InjectionEditEntity> InjectionEditEntities { get; set; }
        public List<EditedConcentrationUnitEntity> EditedConcentrationUnit { get; set; }
        public List<EditedStepEntity> EditedSteps { get; set; }
        public List<ColumnDescriptionEntity> ShownColumns { get; set; }
        public List<EvaluationPropertiesChipSpotEntity> ChipSpotEdits { get; set; }
        public bool IncludeAllChipSpotsAsDefault { get; set; }
    }
}
