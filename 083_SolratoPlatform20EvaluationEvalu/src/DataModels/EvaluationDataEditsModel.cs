/*
 * Layers user edits over the original evaluation data and stores them in the wrapped
 * VariableEditEntity. There are three kinds of edit: concentration unit overrides per run, step
 * name and purpose changes per run, and chip spot inclusion entries. The reader methods
 * (ConcentrationUnit, StepName, StepPurpose, IsCurveIncluded) take the original value or curve and
 * return the edited value when a matching edit exists, and the original otherwise. The setters
 * keep one concentration edit per run, and they drop a step edit whose name and purpose both
 * return to the originals. Chip spot entries are built by CreateChipSpotEntity and stored only
 * when AddChipSpotEntityToChipSpotEdits is called.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;

    using DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit;
    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;
    using DataModels.VariableEdit;

    public class EvaluationDataEditsModel {
        /// <summary>
        /// Every method reads or changes the lists on this entity, so swapping it replaces all
        /// edits at once.
        /// </summary>
        internal VariableEditEntity Entity { get; set; }

        public bool IncludeAllChipSpotsAsDefault => Entity.IncludeAllChipSpotsAsDefault;

        public EvaluationDataEditsModel() : this(new VariableEditEntity()) { }

        public EvaluationDataEditsModel(VariableEditEntity entity) {
            Entity = entity;
        }

        internal void SetConcentrationUnitEdits(IEnumerable<EditedConcentrationUnit> editedConcentrationUnits) {
            // The list is cleared first, so afterwards it holds only the given edits. If two
            // inputs share a run id, the later one wins.
            Entity.EditedConcentrationUnit.Clear();
            foreach (var editedConcentrationUnit in editedConcentrationUnits) {
                SetConcentrationUnit(editedConcentrationUnit);
            }
        }

        internal void SetConcentrationUnit(EditedConcentrationUnit editedConcentrationUnit) {
            // Removing any earlier edit for the run keeps one entry per run. ConcentrationUnit
            // relies on this, because SingleOrDefault throws when more than one entry matches.
            Entity.EditedConcentrationUnit.RemoveAll(e => IsConcentrationEditForRun(editedConcentrationUnit.RunId, e));
            Entity.EditedConcentrationUnit.Add(new EditedConcentrationUnitEntity() {
                RunId = editedConcentrationUnit.RunId,
                UnitType = editedConcentrationUnit.UnitType.MapByName<ConcentrationUnitTypeDal>()
            });
        }

        internal ConcentrationUnitDataModelType ConcentrationUnit(Guid runId, ConcentrationUnitDataModelType orginalValue) {
            // If no edit exists for the run, the caller's original value is returned unchanged.
            var entity = Entity.EditedConcentrationUnit.SingleOrDefault(e => IsConcentrationEditForRun(runId, e));
            return entity == null ? orginalValue : entity.UnitType.MapByName<ConcentrationUnitDataModelType>();
        }

        private static bool IsConcentrationEditForRun(Guid runId, EditedConcentrationUnitEntity e) => e.RunId.Equals(runId);

        internal string StepName(Guid runId, IStepDataModel originalStep) {
            // A step edit is found by the run and the step's original name and purpose, so a step
            // already renamed is still found through its original values.
            var stepEntity = FindStepEdit(runId, originalStep);
            return stepEntity != null ? stepEntity.NewValue.Name : originalStep.Name;
        }

        internal CycleDataModel.StepPurposeDataModelType StepPurpose(Guid runId, IStepDataModel originalStep) {
            var stepEntity = FindStepEdit(runId, originalStep);
            return stepEntity != null ? stepEntity.NewValue.Purpose.MapByName<CycleDataModel.StepPurposeDataModelType>() : originalStep.Purpose;
        }

        internal void SetStepName(Guid runId, IStepDataModel originalStep, string newName) {
            var editedStep = FindStepEdit(runId, originalStep);
            if (editedStep == null) {
                // A first edit of the name keeps the step's original purpose in NewValue.
                Entity.EditedSteps.Add(new EditedStepEntity() {
                    RunId = runId,
                    Original = CreateStepEntity(originalStep),
                    NewValue = CreateStepEntity(newName, originalStep.Purpose)
                });
                return;
            }
            // The new name is checked together with the purpose already edited. For example, with
            // step "A" renamed to "B" and its purpose untouched, setting it back to "A" removes
            // the edit entirely.
            if (IsOriginal(originalStep, newName, editedStep.NewValue.Purpose.MapByName<CycleDataModel.StepPurposeDataModelType>())) {
                Entity.EditedSteps.Remove(editedStep);
            }
            else {
                editedStep.NewValue.Name = newName;
            }
        }

        internal void SetStepPurpose(Guid runId, IStepDataModel originalStep, CycleDataModel.StepPurposeDataModelType value) {
            var editedStep = FindStepEdit(runId, originalStep);
            if (editedStep == null) {
                Entity.EditedSteps.Add(new EditedStepEntity() {
                    RunId = runId,
                    Original = CreateStepEntity(originalStep),
                    NewValue = CreateStepEntity(originalStep.Name, value)
                });
                return;
            }
            // This mirrors SetStepName: if the current edited name and the new purpose both equal
            // the originals, the edit is removed rather than stored.
            if (IsOriginal(originalStep, editedStep.NewValue.Name, value)) {
                Entity.EditedSteps.Remove(editedStep);
            }
            else {
                editedStep.NewValue.Purpose = value.MapByName<StepPurposeTypeDal>();
            }
        }

        /// <summary>
        /// The name is compared with string.Equals, which is case-sensitive and ordinal, so names
        /// differing only in case count as an edit.
        /// </summary>
        private static bool IsOriginal(IStepDataModel step, string name, CycleDataModel.StepPurposeDataModelType value) => step.Name.Equals(name) && step.Purpose == value;

        private static StepEntity CreateStepEntity(IStepDataModel originalStep) => CreateStepEntity(originalStep.Name, originalStep.Purpose);

        private static StepEntity CreateStepEntity(string name, CycleDataModel.StepPurposeDataModelType purpose) => new StepEntity() {Name = name, Purpose = purpose.MapByName<StepPurposeTypeDal>()};

        /// <summary>
        /// Only Original is matched, not NewValue. If several edits match, the first in list order
        /// is used.
        /// </summary>
        private EditedStepEntity FindStepEdit(Guid runId, IStepDataModel originalStep) => Entity.EditedSteps.Where(s => Equals(s.RunId, runId)).FirstOrDefault(s => originalStep.Name.Equals(s.Original.Name) && originalStep.Purpose.MapByName<StepPurposeTypeDal>().Equals(s.Original.Purpose));

        internal bool IsCurveIncluded(ICurveDataModel curve) {
            var chipsPotEditEntity = FindChipsPotEditEntity(curve.CurveOrigin.RunId, curve.CurveOrigin.FlowCell, curve.CurveOrigin.FlowChannel);
            // A curve with no chip spot entry counts as included. Only an entry whose Included is
            // false excludes it. IncludeAllChipSpotsAsDefault is not consulted here.
            return chipsPotEditEntity == null || chipsPotEditEntity.Included;
        }

        /// <summary> Retrieves an EvaluationPropertiesChipSpotEntity associated with the passed parameters. </summary>
        /// <returns> Returns null if not found. </returns>
        public EvaluationPropertiesChipSpotEntity FindChipsPotEditEntity(Guid runId, FlowCellType flowCell, int channel) =>
            Entity.ChipSpotEdits.SingleOrDefault(e => e.FlowCell.MapByNameFast<FlowCellType>() == flowCell && e.Channel == channel && Equals(e.RunId, runId));

        /// <summary>Creates a chip spot entity</summary>
        /// <param name="runId"> This is the run id of the curve origin </param>
        public static EvaluationPropertiesChipSpotEntity CreateChipSpotEntity(Guid runId, FlowCellType flowCell, int channel, ICurveDataModel curve, bool includedAsDefault) {
            // The curve may be null. In that case CurveType falls back to Ref and the ligand name
            // and weight stay null.
            var chipSpotEntity = new EvaluationPropertiesChipSpotEntity() {
                RunId = runId,
                FlowCell = flowCell.MapByNameFast<FlowCellTypeDal>(),
                Channel = channel,
                Included = includedAsDefault,
                CurveType = curve != null ? curve.CurveOrigin.SensorgramType.MapByName<SensorgramTypeDal>() : SensorgramTypeDal.Ref,
                Ligand = curve?.ImmobilizationDataModel.LigandName,
                LigandWeight = curve?.ImmobilizationDataModel.LigandWeight
            };
            return chipSpotEntity;
        }

        /// <summary>
        /// No duplicate check is made. A second entry with the same run, flow cell and channel
        /// makes FindChipsPotEditEntity throw, because it uses SingleOrDefault.
        /// </summary>
        public void AddChipSpotEntityToChipSpotEdits(EvaluationPropertiesChipSpotEntity entity) { Entity.ChipSpotEdits.Add(entity); }

        /// <summary>
        /// Some rule need it that at least one curve is not reference, but if the user excluded all curves we cannot change the originals because maybe we do not know if the run was
        /// edited and not saved yet
        /// </summary>
        /// <param name="runId"></param>
        public void EnsureNotAllIncludedChipSpotsAreReferenceSpots(Guid runId) {
            // first we loop by each channel since we have one edit entity per channel
            var groupedChipsSpotEdits = Entity.ChipSpotEdits.Where(c => Equals(c.RunId, runId)).GroupBy(c => c.Channel);
            // Groups are keyed by channel alone, so spots on different flow cells that share a
            // channel are judged together.
            foreach (var editedChipsSpotEdit in groupedChipsSpotEdits) {
                var includedSpots = editedChipsSpotEdit.Where(c => c.Included).ToList();
                // All returns true for an empty list, but a group with no included spots is left
                // as it is because ForEach has nothing to change.
                var allAreReferenceSpots = includedSpots.All(c => c.CurveType == SensorgramTypeDal.Ref);

                // For example, a channel whose included spots are Ref and Ref has both switched to
                // Act. A channel with Ref and Act is left unchanged.
                if (allAreReferenceSpots) {
                    includedSpots.ForEach(c => c.CurveType = SensorgramTypeDal.Act);
                }
            }
        }
    }
}
