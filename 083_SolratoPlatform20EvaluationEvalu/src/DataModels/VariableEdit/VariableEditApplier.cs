/*
 * Replays persisted variable edits onto a set of editable curves. VariableEditApplier first resets
 * every curve's edits, then applies concentration unit edits mapped by enum name, then applies
 * each injection edit to the curve whose key matches. VariableEdits owns the curve collection,
 * groups curves for editing and forwards change notifications to a callback supplied at
 * construction.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.VariableEdit
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit;

    public class VariableEditApplier
    {
        private readonly VariableEdits _edits;

        public VariableEditApplier(VariableEdits edits)
        {
            _edits = edits;
        }

        public void ApplyEdits(VariableEditEntity entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException("entity");
            }

            // Resetting first makes the entity the complete set of edits rather than an addition
            // to edits already present, so applying the same entity twice gives the same result.
            _edits.Reset();

            // Each unit type is matched to ConcentrationUnitDataModelType by its name and paired
            // with its run id.
            var editedConcentrationUnits =
                entity.EditedConcentrationUnit.Select(ca => new EditedConcentrationUnit(ca.RunId, Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EnumConverter.MapByName<ConcentrationUnitDataModelType>(ca.UnitType))).ToList();
            _edits.EditConcentrationUnits(editedConcentrationUnits);

            _edits.EditInjects(entity.InjectionEditEntities);
        }

        public void CreateEmptyUserDefinedVariables(List<UserDefinedVariableColumnEntity> userDefinedVariableColumnEntities, List<InjectionEditEntity> injectionEditEntities)
        {
            _edits.CreateEmptyUserDefinedVariables(userDefinedVariableColumnEntities, injectionEditEntities);
        }
    }

    public class VariableEdits
    {
        /// <summary>
        /// Returns a fresh read-only copy on each access, so callers cannot change the collection,
        /// and a new list is built on every read.
        /// </summary>
        public IList<EditableCurveDataModel> EditableCurves => _editableCurves.ToList().AsReadOnly();

        private readonly IEnumerable<EditableCurveDataModel> _editableCurves;
        private readonly IVariableEditsCallback _postVariableChangeCallback;
        private readonly EvaluationDataEditsModel _dataEdits;

        internal VariableEdits(
            IEnumerable<EditableCurveDataModel> editableCurves,
            EvaluationDataEditsModel dataEdits,
            IVariableEditsCallback postVariableChangeCallback)
        {
            _editableCurves = editableCurves;
            _dataEdits = dataEdits;
            _postVariableChangeCallback = postVariableChangeCallback;
        }

        public IEnumerable<EditCurvesModel> EditCurves()
        {
            // Keeps only curves with at least one injection and sorts them by cycle, flow channel,
            // flow cell and sensorgram type. It then groups them per run, cycle and channel, so
            // each group's curves stay in that sort order and groups appear in the order their
            // first curve was met.
            var curvesGroupedPerCycle =
                  from c in _editableCurves.Where(c => c.InjectionModels.Any())
                  orderby c.CurveOrigin.CycleNumber,
                  c.CurveOrigin.FlowChannel,
                  c.CurveOrigin.FlowCell,
                  c.CurveOrigin.SensorgramType
                  group c by new { runId = c.CurveOrigin.RunId, cycle = c.CurveOrigin.CycleNumber, channel = c.CurveOrigin.FlowChannel }
                      into g
                      select new EditCurvesModel(g.ToList());
            // ToList runs the query once here, so enumerating the result later does not repeat the
            // sorting and grouping.
            return curvesGroupedPerCycle.ToList();
        }

        public void EditConcentrationUnits(IEnumerable<EditedConcentrationUnit> editedConcentrationUnits)
        {
            _dataEdits.SetConcentrationUnitEdits(editedConcentrationUnits);
        }

        internal void EditInjects(List<InjectionEditEntity> injectionEditEntities)
        {
            foreach (var editedInjectionEditEntity in injectionEditEntities)
            {
                // Edits whose curve key matches no curve are skipped without error.
                var curve = _editableCurves.FirstOrDefault(c => c.CurveKey.Equals(new CurveLogic.StringKey(editedInjectionEditEntity.CurveKey)));
                curve?.ApplyEdits(editedInjectionEditEntity);
            }
        }

        internal void CreateEmptyUserDefinedVariables(List<UserDefinedVariableColumnEntity> userDefinedVariableColumnEntities, List<InjectionEditEntity> injectionEditEntities)
        {
            foreach (var curve in _editableCurves)
            {
                // Curves in a locked cycle get no placeholder variables.
                if (curve.Cycle.IsLocked)
                {
                    continue;
                }
                curve.CreateEmptyUserDefinedVariables(userDefinedVariableColumnEntities, injectionEditEntities);
            }
        }

        public void Reset()
        {
            foreach (var editableCurve in _editableCurves)
            {
                editableCurve.ResetVariableEdits();
            }
        }

        public void EditsPerformed()
        {
            _postVariableChangeCallback.VariableChanged();
        }
    }
}
