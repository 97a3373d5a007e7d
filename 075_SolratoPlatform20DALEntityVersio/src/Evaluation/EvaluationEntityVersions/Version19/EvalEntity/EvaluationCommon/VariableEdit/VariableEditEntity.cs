/*
 * Collects variable edits for an evaluation, namely injection value edits, concentration unit and
 * step changes, shown columns, chip spot edits and the runs that use a custom reference
 * subtraction mode, plus two flags.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.VariableEdit
{
    public class VariableEditEntity
    {
        /// <summary>
        /// All six lists start empty so callers can add to them without null checks, and the two
        /// flags start false.
        /// </summary>
        public VariableEditEntity()
        {
            this.InjectionEditEntities = new List<InjectionEditEntity>();
            this.EditedConcentrationUnit = new List<EditedConcentrationUnitEntity>();
            this.EditedSteps = new List<EditedStepEntity>();
            this.ShownColumns = new List<ColumnDescriptionEntity>();
            this.ChipSpotEdits = new List<EvaluationPropertiesChipSpotEntity>();
            this.RunsWithCustomReferenceSubtractionMode = new List<Guid>();
        }

        public List<InjectionEditEntity> InjectionEditEntities { get; set; }

        public List<EditedConcentrationUnitEntity> EditedConcentrationUnit { get; set; }

        public List<EditedStepEntity> EditedSteps { get; set; }

        public List<ColumnDescriptionEntity> ShownColumns { get; set; }

        public List<EvaluationPropertiesChipSpotEntity> ChipSpotEdits { get; set; }

        public List<Guid> RunsWithCustomReferenceSubtractionMode { get; set; }

        public bool IncludeAllChipSpotsAsDefault { get; set; }

        public bool IsReferenceSubtractionModeAlwaysUnsupported { get; set; }
    }
}
