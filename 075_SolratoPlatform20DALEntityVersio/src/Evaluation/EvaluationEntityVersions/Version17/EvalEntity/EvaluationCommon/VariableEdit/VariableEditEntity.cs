/*
 * Collects the variable edits of an evaluation: per-injection value edits, run concentration
 * units, step changes, chip spot edits and the columns shown, plus whether chip spots are included
 * by default.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.VariableEdit
{
    public class VariableEditEntity
    {
        /// <summary>
        /// Every list starts empty, so callers can append edits without null checks;
        /// IncludeAllChipSpotsAsDefault starts false.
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

        public bool IncludeAllChipSpotsAsDefault { get; set; }
    }
}
