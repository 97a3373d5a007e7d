/*
 * Builds the editable variable models for a sheet of curves and their injections, and turns the
 * user's edits into entity records when they are applied. The constructor derives one
 * concentration-unit model per distinct run number, plus a steps model and a control-type model,
 * from the editable curves. Factory methods then create string or numeric variable models per
 * injection and sub-injection, set each one's lock state from the GxP feature and the injection's
 * locks, and register it in a shared list; each model receives this instance as its callback.
 * ApplyChanges gathers the edited models into injection edit entities and adds a control-type
 * adjustment wherever the effective solution implies a different control. It also writes run units
 * and applies step edits before handing the entity to a VariableEditApplier. Shown-column choices
 * are stored on the same entity and read back from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using static Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.CycleDataModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.VariableEdit;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using ConcentrationUnitTypeDal =
    Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums.ConcentrationUnitTypeDal;

namespace Solrato.Platform20.Evaluation.VariableEditor.Models
{
    /// <summary>
    /// Represents a collection of variable models representing the variable sheet.
    /// </summary>
    public class VariablesModel : IVariableEditedCallback
    {
        /// <summary>
        /// Outer listener told about every edit; it may be null, because EditPerformed calls it
        /// with a null-conditional.
        /// </summary>
        private readonly IVariablesModelCallback _callback;

        private readonly VariableEdits _edits;
        /// <summary>
        /// Output record that ApplyChanges fills with injection edits and units, and that
        /// SaveColumns overwrites with the shown columns.
        /// </summary>
        private readonly VariableEditEntity _entity;

        /// <summary>
        /// One model per distinct run number, built from the first curve that has that run number.
        /// </summary>
        private readonly List<EditRunConcentrationModel> _runModels;

        /// <summary>
        /// Set only at the end of ApplyChanges and never cleared, so it reports whether changes
        /// were applied at least once.
        /// </summary>
        private bool _changesApplied;

        /// <summary>
        /// Set by SetToChanged for changes that no child model's own Dirty flag reflects, such as
        /// deleting user-defined variables.
        /// </summary>
        private bool _dirty;

        /// <summary>
        /// Captured once at construction; CreateControlTypeAdjustmentEntity expects exactly one
        /// entry that contains each editable curve.
        /// </summary>
        private readonly IEnumerable<EditCurvesModel> _editCurves;

        private readonly StepsEditModel _stepsEditModel;
        private readonly ILogger _logger;
        private readonly IAuditTrailLogger _auditTrailLogger;

        /// <summary>
        ///     Gets the <see cref="ControlTypeModel" /> for this <see cref="VariablesModel" />.
        /// </summary>
        public ControlTypeModel ControlTypeModel { get; }

        public IGxPFeature GxPFeature { get; }

        public IChangeStepDataCallback StepsEditModel => _stepsEditModel;

        /// <summary>
        /// Every variable model made by the factory methods; both the dirty check and the edit
        /// collection work only from this list.
        /// </summary>
        private readonly List<VariableModel> _models = new List<VariableModel>();

        public VariablesModel(
            VariableEdits edits,
            VariableEditEntity entity,
            IReadOnlyCollection<StepPurposeDataModelType> availableStepPurposes,
            IVariablesModelCallback callback,
            IGxPFeature gxPFeature,
            IAuditTrailLogger auditTrailLogger)
        {
            _edits = edits;
            _entity = entity;
            _callback = callback;
            _logger = LogManager.Instance.GetLogger(GetType());
            _auditTrailLogger = auditTrailLogger;
            GxPFeature = gxPFeature;

            var curves = edits.EditableCurves;
            // Example: curves with run numbers 1, 1 and 2 give two models, one from the first
            // run-1 curve and one from the run-2 curve, each keeping that curve's RunId and unit.
            _runModels = curves
                .Select(c => c.CurveOrigin.RunNumber)
                .Distinct()
                .Select(rn => curves.First(c => c.CurveOrigin.RunNumber == rn))
                .Select(c => new EditRunConcentrationModel(c.CurveOrigin.RunId, c.CurveOrigin.RunNumber, c.ConcentrationUnitDataModel, this))
                .ToList();

            _stepsEditModel = new StepsEditModel(curves, availableStepPurposes, this);

            ControlTypeModel = new ControlTypeModel(_edits.EditableCurves, GxPFeature, this);

            _editCurves = _edits.EditCurves();
        }

        public IEnumerable<EditCurvesModel> AllEditCurveModels()
        {
            return _editCurves;
        }

        public IEnumerable<EditRunConcentrationModel> RunConcentrationUnits()
        {
            return _runModels;
        }

        internal VariableModel SolutionVariableModel(
            EditCurvesModel curves,
            IInjectionModel injectionModel,
            int subInjectIndex)
        {
            // The field is locked only when the GxP feature is locked and this sub-injection's
            // solution lock is set; with the feature unlocked every solution field is editable.
            var locked = GxPFeature.IsLocked && injectionModel.GxPInjectLocks(subInjectIndex).IsSolutionLocked;
            var solution = FindSolutionName(injectionModel, subInjectIndex);
            return AddToModelList(new StringVariableModel(solution, curves, injectionModel, subInjectIndex, locked,
                VariableEditType.Solution, this));
        }

        internal VariableModel MixSolutionVariableModel(
            EditCurvesModel curves,
            IInjectionModel injectionModel,
            int subInjectIndex)
        {
            var locked = GxPFeature.IsLocked && injectionModel.GxPInjectLocks(subInjectIndex).IsMixSolutionLocked;
            // The value is read from the injection itself, not per sub-injection; the index only
            // selects which lock applies.
            var solution = injectionModel.MixSolution;
            return AddToModelList(new StringVariableModel(solution, curves, injectionModel, subInjectIndex, locked,
                VariableEditType.MixSolution, this));
        }

        private static string FindSolutionName(
            IInjectionModel injectionModel,
            int subInjectIndex)
        {
            // Cases are tested in order, so a model that implements more than one of these
            // interfaces takes the first matching branch.
            switch (injectionModel)
            {
                case IInjectionModelAba aba:
                    return FindAbaSolutionName(aba, subInjectIndex);
                case IInjectionModelCommon common:
                    return common.Solution;
                case IInjectionModelDual dual:
                    // Dual injections address their parts by name, so the numeric index is
                    // converted before the lookup.
                    return FindDualSolutionName(dual, subInjectIndex.ToNamedSubInjection());
                default:
                    throw new ArgumentException("Injection model type not supported.", nameof(injectionModel));
            }
        }

        private static string FindAbaSolutionName(
            IInjectionModelAba injectionModel,
            int subInjectIndex)
        {
            // For ABA, index 0 is the flanking solution and index 1 the main solution; any other
            // index throws.
            if (subInjectIndex == 0)
                return injectionModel.AbaFlankingSolution;
            if (subInjectIndex == 1)
                return injectionModel.Solution;
            throw new ArgumentException("Illegal sub-inject for ABA " + subInjectIndex, nameof(subInjectIndex));
        }

        private static string FindDualSolutionName(
            IInjectionModelDual injectionModel,
            NamedSubInjectionType namedSubInjection)
        {
            return injectionModel.SubInjectionData(namedSubInjection).Solution;
        }

        internal VariableModel ConcentrationVariableModel(
            EditCurvesModel curves,
            IInjectionModel data,
            int subInjectIndex)
        {
            var locked = GxPFeature.IsLocked && data.GxPInjectLocks(subInjectIndex).IsConcentrationLocked;
            // Concentration is taken per sub-injection index and parsed as a float.
            return AddToModelList(new NumericVariableModel(data.SubInjectionConcentration(subInjectIndex),
                curves, data, subInjectIndex, locked, VariableEditType.Concentration, this, new FloatValueParser()));
        }

        internal VariableModel MolecularWeightVariableModel(
            EditCurvesModel curves,
            IInjectionModel data,
            int subInjectIndex)
        {
            var locked = GxPFeature.IsLocked && data.GxPInjectLocks(subInjectIndex).IsMolecularWeightLocked;
            // ABA and common injections have one molecular weight whatever the sub-index; only
            // dual injections look it up per named sub-injection.
            var mw = FindMolecularWeight(data, subInjectIndex.ToNamedSubInjection());
            return AddToModelList(new NumericVariableModel(mw, curves, data, subInjectIndex, locked,
                VariableEditType.MolecularWeight, this, new FloatValueParser()));
        }

        private static float? FindMolecularWeight(
            IInjectionModel injectionModel,
            NamedSubInjectionType namedSubInjection)
        {
            switch (injectionModel)
            {
                case IInjectionModelAba aba:
                    return aba.MolecularWeight;
                case IInjectionModelCommon common:
                    return common.MolecularWeight;
                case IInjectionModelDual dual:
                    return dual.SubInjectionData(namedSubInjection).MolecularWeight;
                default:
                    throw new ArgumentException("Injection model type not supported.", nameof(injectionModel));
            }
        }

        internal VariableModel DilutionVariableModel(
            EditCurvesModel curves,
            IInjectionModel data,
            int subInjectIndex)
        {
            var locked = GxPFeature.IsLocked && data.GxPInjectLocks(subInjectIndex).IsDilutionFactorLocked;
            // Dilution is the injection's single value, and input is restricted by a range parser
            // bounded by 1 and 999999.
            return AddToModelList(new NumericVariableModel(data.Dilution, curves, data, subInjectIndex, locked,
                VariableEditType.Dilution, this, new RangeValueParser(1, 999999)));
        }

        internal VariableModel UserDefinedVariableModel(
            EditCurvesModel curves,
            IInjectionModel data,
            int subInjectIndex,
            IUserDefinedVariable userDefinedVariable)
        {
            // Added user-defined variables take a separate path that never applies GxP locks.
            if (userDefinedVariable.IsAddedUserDefinedVariable) return AddedUserDefinedVariableModel(curves, data, subInjectIndex, userDefinedVariable);

            var locked = GxPFeature.IsLocked && userDefinedVariable.IsGxPLocked;
            // The variable's IsTextValue flag decides whether it becomes a string model or a
            // numeric model; both use the UserDefined edit type.
            if (userDefinedVariable.IsTextValue)
            {
                return AddToModelList(new StringVariableModel(userDefinedVariable.TextValue,
                    curves, data, subInjectIndex, locked, VariableEditType.UserDefined, userDefinedVariable, this));
            }

            return AddToModelList(new NumericVariableModel(userDefinedVariable.NumericalValue,
                curves, data, subInjectIndex, locked, VariableEditType.UserDefined, userDefinedVariable, this));
        }

        internal VariableModel AddedUserDefinedVariableModel(
            EditCurvesModel curves,
            IInjectionModel data,
            int subInjectIndex,
            IUserDefinedVariable userDefinedVariable)
        {
            // Always created unlocked and tagged AddedUserDefined, so these are told apart from
            // existing user-defined variables when edits are collected.
            if (userDefinedVariable.IsTextValue)
            {
                return AddToModelList(new StringVariableModel(userDefinedVariable.TextValue,
                    curves, data, subInjectIndex, false, VariableEditType.AddedUserDefined, userDefinedVariable, this));
            }

            return AddToModelList(new NumericVariableModel(userDefinedVariable.NumericalValue,
                curves, data, subInjectIndex, false, VariableEditType.AddedUserDefined, userDefinedVariable, this));
        }

        private VariableModel AddToModelList(VariableModel variableModel)
        {
            _models.Add(variableModel);
            return variableModel;
        }

        internal void DeleteUserDefinedVariable(IEnumerable<VariableModel> variableModels)
        {
            // Removed models drop out of both the dirty check and the edit collection, so
            // SetToChanged is needed for the deletion still to count as a change; removing a model
            // that is not in the list does nothing.
            foreach (var model in variableModels) _models.Remove(model);
            SetToChanged();
        }

        public void SetToChanged()
        {
            // Marks the whole sheet as changed, then notifies the outer callback the same way an
            // ordinary edit does.
            _dirty = true;
            EditPerformed();
        }

        public void EditPerformed()
        {
            _callback?.VariableEditPerformed();
        }

        internal bool AnyChangesPerformed()
        {
            // True when any source has pending changes: this sheet, steps, control types, any
            // variable model or any run unit.
            return _dirty || _stepsEditModel.Dirty || ControlTypeModel.Dirty ||
                   _models.Any(m => m.Dirty) ||
                   _runModels.Any(m => m.Dirty);
        }

        public bool WasChangesApplied()
        {
            return _changesApplied;
        }

        internal void ApplyChanges()
        {
            // The entity must be fully populated before the applier runs, since the applier
            // receives it as input.
            _entity.InjectionEditEntities = CollectInjectionEditEntities();
            // Every run's unit is written, changed or not, converting the unit enum to its DAL
            // counterpart by name.
            _entity.EditedConcentrationUnit = _runModels
                .Select(m => new EditedConcentrationUnitEntity { RunId = m.RunId, UnitType = EnumConverter.MapByName<ConcentrationUnitTypeDal>(m.UnitType) })
                .ToList();

            // Step edits are applied before the variable applier runs.
            _stepsEditModel.ApplyEdits();

            new VariableEditApplier(_edits).ApplyEdits(_entity);

            // The applied flag is set and the edits object notified only after all edits have been
            // applied.
            _changesApplied = true;
            _edits.EditsPerformed();

            LogVariablesModified();
        }

        private void LogVariablesModified()
        {
            const string message = "Variables modified";
            _logger.Info(message);
            _auditTrailLogger.AddLogEntry(message);
        }

        private List<InjectionEditEntity> CollectInjectionEditEntities()
        {
            var edits = new List<InjectionEditEntity>();
            // Edited models are filtered once and reused for every curve.
            var modified = _models.Where(m => m.IsEdited()).ToList();
            foreach (var curve in _edits.EditableCurves)
            {
                // A model covering several curves yields one entity for each of those curves.
                var curveEdits = modified.Where(m => m.Curves.Contains(curve)).ToList();
                foreach (var model in curveEdits)
                {
                    // On a dual injection, a non-concentration edit produces one entity for each
                    // of the injection's sub-index models; concentration edits and all other
                    // injection types keep the model's own sub-index.
                    if (model.Inject.InjectionTypeAndIndexModel.InjectionType == InjectionDataModelType.Dual &&
                        model.VariableType != VariableEditType.Concentration)
                    {
                        foreach (var subModel in model.Inject.InjectionTypeAndIndexAndSubIndexModels)
                        {
                            edits.Add(CreateInjectionEditEntity(curve, subModel, model));
                        }
                        continue;
                    }
                    edits.Add(CreateInjectionEditEntity(curve, model.InjectionTypeAndIndexAndSubIndex, model));
                }
                // After the variable edits, each injection that has a control type is checked for
                // a control-type change caused by this curve's solution edits.
                foreach (var inject in curve.InjectionModels)
                {
                    if (inject.IsInjectWithControlType())
                    {
                        edits.AddRange(CreateControlTypeAdjustmentEntity(curve, inject, curveEdits));
                    }
                }
            }
            return edits;
        }

        private IEnumerable<InjectionEditEntity> CreateControlTypeAdjustmentEntity(
            ICurveDataModel curve,
            IInjectionModel inject,
            List<VariableModel> curveEdits)
        {
            // Single throws if no curves model, or more than one, contains this curve.
            var curvesModel = _editCurves.Single(c => c.Contains(curve));
            foreach (var subIndexModel in inject.InjectionTypeAndIndexAndSubIndexModels)
            {
                var injectionEdits = curvesModel.InjectionEdits(subIndexModel);
                var solution = InjectSolution(curveEdits, subIndexModel, injectionEdits);
                var controlType = ControlTypeModel.ControlForSolution(curve.CurveOrigin.RunId, solution);
                // An entity is emitted only when the control derived from the effective solution
                // differs from the original. Example: a solution edited from A to B whose control
                // type differs yields one ControlType edit holding that value as an integer.
                if (controlType != injectionEdits.ControlType.OriginalValue)
                {
                    yield return new InjectionEditEntity
                    {
                        CurveKey = curve.CurveKey.AsString(),
                        InjectionTypeAndIndexAndSubIndexAndSubIndexEntity = subIndexModel.Entity,
                        InjectionDataEditEntities = new List<InjectionDataEditEntity>
                        {
                            new InjectionDataEditEntity
                            {
                                VariableEditType = VariableEditType.ControlType,
                                IntegerValue = (int)controlType
                            }
                        }
                    };
                }
            }
        }

        private static string InjectSolution(
            IEnumerable<VariableModel> curveEdits,
            InjectionTypeAndIndexAndSubIndexModel subIndexModel,
            InjectionEdits injectionEdits)
        {
            // Dual sub-injections share the solution stored at sub-index 0, so for dual sub-index
            // 1 the search key is the same injection with sub-index 0.
            var solutionIndex = subIndexModel.InjectionType == InjectionDataModelType.Dual
                ? new InjectionTypeAndIndexAndSubIndexModel(subIndexModel.InjectionTypeAndIndexModel, 0, subIndexModel.SubInjectionCount)
                : subIndexModel;
            var solutionModel = curveEdits.Where(e => e.VariableType == VariableEditType.Solution)
                .FirstOrDefault(e => e.InjectionTypeAndIndexAndSubIndex.Equals(solutionIndex));
            // With no solution edit for this sub-index, the original solution decides the control
            // type.
            if (solutionModel == null)
            {
                return injectionEdits.Solution.OriginalValue;
            }

            return solutionModel.Value;
        }

        private static InjectionEditEntity CreateInjectionEditEntity(
            ICurveDataModel c,
            InjectionTypeAndIndexAndSubIndexModel injectionTypeAndIndexAndSubIndex,
            VariableModel model)
        {
            // Each entity carries exactly one data edit, taken from the model.
            return new InjectionEditEntity
            {
                CurveKey = c.CurveKey.AsString(),
                InjectionTypeAndIndexAndSubIndexAndSubIndexEntity = injectionTypeAndIndexAndSubIndex.Entity,
                InjectionDataEditEntities = new List<InjectionDataEditEntity>
                {
                    model.CreateInjectionDataEdit()
                }
            };
        }

        internal bool IsColumnsSaved()
        {
            // A null or empty list both mean that no column choice has been saved.
            return _entity.ShownColumns != null && _entity.ShownColumns.Any();
        }

        internal bool IsColumnShowed(string majorHeadingText, string minorHeadingText)
        {
            // ShownColumns must be non-null here, which is the condition IsColumnsSaved checks;
            // the static Equals also compares null headings without throwing.
            return _entity.ShownColumns.Any(d =>
                Equals(d.MajorHeading, majorHeadingText) &&
                Equals(d.MinorHeading, minorHeadingText));
        }

        internal void SaveColumns(IEnumerable<ColumnSaveModel> columns)
        {
            // Replaces the stored list as a whole instead of merging with earlier choices.
            _entity.ShownColumns = columns
                .Select(c => c.Entity)
                .ToList();
        }
    }

    /// <summary>
    /// Builds the column description entity saved for one shown column of the sheet.
    /// </summary>
    internal class ColumnSaveModel
    {
        public ColumnDescriptionEntity Entity { get; }

        internal ColumnSaveModel(
            string major, string minor,
            InjectionTypeAndIndexAndSubIndexModel injectionTypeAndIndexAndSubIndexModel,
            string variableName, bool? isNumeric)
        {
            Entity = new ColumnDescriptionEntity
            {
                MajorHeading = major,
                MinorHeading = minor,
                UserDefinedVariableColumnEntity = CreateUserDefinedVariableColumnEntity(
                    injectionTypeAndIndexAndSubIndexModel, variableName, isNumeric)
            };
        }

        private static UserDefinedVariableColumnEntity CreateUserDefinedVariableColumnEntity(
            InjectionTypeAndIndexAndSubIndexModel injectionTypeAndIndexAndSubIndexModel,
            string variableName,
            bool? isNumeric)
        {
            // A null isNumeric means the column has no user-defined variable, so no user-defined
            // entity is attached.
            if (!isNumeric.HasValue) return null;
            return new UserDefinedVariableColumnEntity
            {
                InjectionTypeAndIndexAndSubIndexEntity = injectionTypeAndIndexAndSubIndexModel.Entity,
                VariableName = variableName,
                IsNumeric = isNumeric.Value
            };
        }
    }
}
