/*
 * Collects variable edits: injection value edits, edited concentration units, edited steps, shown
 * columns and chip spot edits, plus a default for including chip spots.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.VariableEdit
{
    public class VariableEditEntity
    {

        /// <summary>
        /// Creates all five lists empty so callers can add edits straight away; the setters are
        /// public, so a caller can still replace a list or set it to null.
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
        /// <summary>
        /// Not set in the constructor, so it defaults to false.
        /// </summary>
        public bool IncludeAllChipSpotsAsDefault { get; set; }
    }
}
