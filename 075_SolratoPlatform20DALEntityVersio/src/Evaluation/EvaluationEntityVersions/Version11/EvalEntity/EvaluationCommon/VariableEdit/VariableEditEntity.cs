/*
 * Collects the variable edits of an evaluation: injection value edits, per-run concentration
 * units, step changes, shown columns and chip spot edits, plus a default-inclusion flag for chip
 * spots.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.VariableEdit
{
    public class VariableEditEntity
    {
        /// <summary>
        /// All five lists start empty so callers can add to them without null checks;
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
