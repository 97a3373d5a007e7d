/*
 * Collects the variable edits of an evaluation: injection value edits, concentration units, steps,
 * shown columns and chip spot edits, plus whether chip spots are included by default.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.VariableEdit
{
    public class VariableEditEntity
    {
        /// <summary>
        /// Creates all five lists empty so callers can add edits without null checks;
        /// IncludeAllChipSpotsAsDefault starts false.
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
