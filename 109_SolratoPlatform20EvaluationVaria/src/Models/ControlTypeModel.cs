/*
 * Tracks the control type chosen for each solution within each run, starting from the injections
 * of the curves being edited and recording whether each entry came from a GxP-locked injection.
 * The constructor fills the mapping from the curves and then snapshots the control types, so
 * LogControlEdits can later compare current values against that baseline. Edits come in through
 * SetControl, which marks the model dirty and notifies the callback. Reads go through
 * ControlForSolution and IsGxPLocked. A null solution name is stored and looked up under the empty
 * string, so null and "" share one entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.Providers;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.VariableEditor.Models
{
    public class ControlTypeModel
    {
        private bool _dirty;
        /// <summary>
        /// Every assignment, including setting false, raises EditPerformed on the callback when one
        /// is given.
        /// </summary>
        public bool Dirty
        {
            get => _dirty;
            internal set
            {
                _dirty = value;
                _callback?.EditPerformed();
            }
        }

        /// <summary>
        /// Keyed by run id, then by solution name. Mapping creates a run's inner map on first
        /// access, even when the access is only a read.
        /// </summary>
        private readonly Dictionary<Guid, Dictionary<string, SolutionControl>> _controlMappings = new Dictionary<Guid, Dictionary<string, SolutionControl>>();

        private readonly IVariableEditedCallback _callback;
        private readonly IGxPFeature _gxPFeature;
        /// <summary>
        /// Snapshot of control types taken right after initialization and used as the audit
        /// baseline. Later edits do not change it.
        /// </summary>
        private readonly Dictionary<Guid, Dictionary<string, ControlDataModelType>> _originalControls;

        public ControlTypeModel(IEnumerable<EditableCurveDataModel> curves, IGxPFeature gxPFeature, IVariableEditedCallback callback)
        {
            _callback = callback;
            _gxPFeature = gxPFeature;
            InitializeMappings(curves);
            // Must follow InitializeMappings. Otherwise the baseline would be empty and every
            // entry would be logged as changed from None.
            _originalControls = _controlMappings.ToDictionary(r => r.Key, r => r.Value.ToDictionary(s => s.Key, s => s.Value.ControlType));
        }

        /// <summary>
        /// Logs each solution whose control type differs from the one it had when the editor opened.
        /// </summary>
        internal void LogControlEdits(IAuditTrailLogger auditTrailLogger, Dictionary<Guid, int> runMap)
        {
            foreach (var run in _controlMappings)
            {
                foreach (var solution in run.Value)
                {
                    // A solution absent from the baseline, such as one first set through
                    // SetControl, is compared against None.
                    var original = _originalControls.TryGetValue(run.Key, out var originals) && originals.TryGetValue(solution.Key, out var control) ? control : ControlDataModelType.None;
                    if (original != solution.Value.ControlType)
                    {
                        // runMap must contain every run id present in the mapping, or the indexer
                        // throws.
                        auditTrailLogger.AddLogEntry($"Modified control type: solution '{solution.Key}' in run {runMap[run.Key]} from {original} to {solution.Value.ControlType}");
                    }
                }
            }
        }

        private void InitializeMappings(IEnumerable<EditableCurveDataModel> curves)
        {
            foreach (var curve in curves)
            {
                foreach (var inject in curve.InjectionModels)
                {
                    // Other injection kinds add no mapping. A dual injection contributes two
                    // solutions, taking lock state from sub-injections 0 and 1.
                    switch (inject)
                    {
                        case IInjectionModelAba aba:
                            InitializeControlMapping(curve.CurveOrigin.RunId, aba.Solution, aba.ControlType, inject.GxPInjectLocks(VariableEditHelper.AbaAnalyteSubInjectionIndex).IsControlTypeLocked);
                            break;
                        case IInjectionModelCommon common:
                            InitializeControlMapping(curve.CurveOrigin.RunId, common.Solution, common.ControlType, inject.GxPInjectLocks(0).IsControlTypeLocked);
                            break;
                        case IInjectionModelDual dual:
                            InitializeControlMapping(curve.CurveOrigin.RunId, dual.A.Solution, dual.A.ControlType, inject.GxPInjectLocks(0).IsControlTypeLocked);
                            InitializeControlMapping(curve.CurveOrigin.RunId, dual.B.Solution, dual.B.ControlType, inject.GxPInjectLocks(1).IsControlTypeLocked);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// An existing mapping is kept when the control type is unchanged and the incoming lock
        /// adds nothing, or when it is locked and the incoming one is not; a locked injection
        /// replaces an unlocked entry for the same solution.
        /// </summary>
        private void InitializeControlMapping(Guid run, string solution, ControlDataModelType controlType, bool gxpLocked)
        {
            // Trace with the feature locked: if the existing entry is locked and the incoming one
            // is unlocked, the existing entry is kept whatever the types. If both are unlocked and
            // the types differ, the later injection overwrites the entry. If the existing entry is
            // unlocked with the same type and the incoming one is locked, the second test fails
            // (false != true), so the entry is rewritten as locked. When the feature is not
            // locked, IsGxPLocked is always false, so any locked incoming injection rewrites the
            // entry.
            if ((ControlForSolution(run, solution) == controlType || (CurrentMapping(run, solution).IsGxPLocked && !gxpLocked)) && NoNeedToOverWriteGxpLockState(run, solution, gxpLocked))
            {
                return;
            }

            AddMapping(run, solution, controlType, gxpLocked);
        }

        private bool NoNeedToOverWriteGxpLockState(Guid run, string solution, bool gxpLocked)
        {
            return IsGxPLocked(run, solution) == gxpLocked || gxpLocked == false;
        }

        /// <summary>
        /// Returns false and changes nothing when the type already matches. Otherwise it stores the
        /// new type with the lock flag cleared, marks the model dirty and returns true.
        /// </summary>
        public bool SetControl(Guid run, string solution, ControlDataModelType controlType)
        {
            if (ControlForSolution(run, solution) == controlType)
            {
                return false;
            }

            AddMapping(run, solution, controlType, false);
            Dirty = true;
            return true;
        }

        private void AddMapping(Guid run, string solution, ControlDataModelType controlType, bool gxpLocked)
        {
            Mapping(run)[solution ?? ""] = new SolutionControl(controlType, gxpLocked);
        }

        public ControlDataModelType ControlForSolution(Guid run, string solution)
        {
            return CurrentMapping(run, solution).ControlType;
        }

        /// <summary>
        /// Both the feature-wide lock and the entry's own flag must be set.
        /// </summary>
        public bool IsGxPLocked(Guid run, string solution)
        {
            return _gxPFeature.IsLocked && CurrentMapping(run, solution).IsGxPLocked;
        }

        private Dictionary<string, SolutionControl> Mapping(Guid run)
        {
            if (_controlMappings.TryGetValue(run, out var runMapping))
                return runMapping;

            var map = new Dictionary<string, SolutionControl>();
            _controlMappings[run] = map;
            return map;
        }

        /// <summary>
        /// A missing entry reads as None and unlocked, and is not added to the run's map.
        /// </summary>
        private SolutionControl CurrentMapping(Guid run, string solution)
        {
            if (!Mapping(run).TryGetValue(solution ?? "", out var current))
                return new SolutionControl(ControlDataModelType.None, false);
            return current;
        }

        private class SolutionControl
        {
            public ControlDataModelType ControlType { get; }
            public bool IsGxPLocked { get; }

            internal SolutionControl(ControlDataModelType controlType, bool isGxPLocked)
            {
                ControlType = controlType;
                IsGxPLocked = isGxPLocked;
            }
        }
    }
}
