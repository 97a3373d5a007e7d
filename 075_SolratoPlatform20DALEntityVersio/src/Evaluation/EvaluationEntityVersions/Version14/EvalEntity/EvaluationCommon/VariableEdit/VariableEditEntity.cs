/*
 * Collects the variable edits of an evaluation in five lists: injection data edits, concentration
 * unit edits, step edits, shown columns and chip spot edits. A flag sets whether all chip spots
 * are included by default.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.VariableEdit
{
    public class VariableEditEntity
    {
        /// <summary>
        /// Starts all five lists empty rather than null, so callers can add edits without a null
        /// check; IncludeAllChipSpotsAsDefault stays false until set.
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
