/*
 * Builds VariablesModel instances for the variable editor and decides which step purposes the
 * editor offers. The availability of three optional purposes (RMax control, calibration and
 * channel normalization) is read from the feature manager once, in the constructor. Each Create
 * call combines those flags with the curves being edited. An optional purpose is offered when its
 * feature is available, or when any editable curve already uses it even with the feature off.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using static Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.CycleDataModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.VariableEdit;
using Solrato.Platform20.Evaluation.EvaluationManagement.Features;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.VariableEditor.Models;
using Solrato.Platform20.Common.FeatureManagement;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models
{
    public class VariableEditorModelFactory
    {
        private readonly IAuditTrailLogger _auditTrailLogger;
        /// <summary>
        /// These three flags are captured at construction. Later changes reported by the feature
        /// manager do not affect an existing factory.
        /// </summary>
        private readonly bool _rMaxStepPurposeAvailable;
        private readonly bool _calibrationStepPurposeAvailable;
        private readonly bool _channelNormalizationStepPurposeAvailable;

        public VariableEditorModelFactory(IFeatureManager featureManager, IAuditTrailLogger auditTrailLogger)
        {
            _auditTrailLogger = auditTrailLogger;
            _rMaxStepPurposeAvailable = featureManager.IsAvailableFeature(VariableEditorFeatureValue.RMaxControl);
            _calibrationStepPurposeAvailable = featureManager.IsAvailableFeature(VariableEditorFeatureValue.Calibration);
            _channelNormalizationStepPurposeAvailable = featureManager.IsAvailableFeature(VariableEditorFeatureValue.ChannelNormalization);
        }

        /// <summary>
        /// ToList evaluates the lazy purpose sequence once, here, so the curve scans in
        /// IsStepPurposeUsed run at creation. They are not repeated each time VariablesModel
        /// enumerates the list.
        /// </summary>
        internal VariablesModel Create(VariableEdits variableEdits, VariableEditEntity variableEditEntity,
            IVariablesModelCallback callback, IGxPFeature gxPFeature)
        {
            var availableStepPurposes = AvailableStepPurposes(variableEdits).ToList();
            return new VariablesModel(variableEdits, variableEditEntity, availableStepPurposes, callback, gxPFeature, _auditTrailLogger);
        }

        /// <summary>
        /// The list starts with seven fixed purposes, plus up to three optional ones. RmaxControl
        /// goes between Analysis and Conditioning; Calibration and ChannelNormalization go at the
        /// end. For example, with all three features off and one curve set to Calibration, the list
        /// is None, Startup, SolventCorrection, Analysis, Conditioning, General, Immobilization,
        /// Calibration. With all features on, it holds all ten purposes.
        /// </summary>
        private IEnumerable<StepPurposeDataModelType> AvailableStepPurposes(VariableEdits variableEdits)
        {
            yield return StepPurposeDataModelType.None;
            yield return StepPurposeDataModelType.Startup;
            yield return StepPurposeDataModelType.SolventCorrection;
            yield return StepPurposeDataModelType.Analysis;
            if (IsRMaxControlAvailableOrUsed(variableEdits))
            {
                yield return StepPurposeDataModelType.RmaxControl;
            }
            yield return StepPurposeDataModelType.Conditioning;
            yield return StepPurposeDataModelType.General;
            yield return StepPurposeDataModelType.Immobilization;

            if (IsCalibrationAvailableOrUsed(variableEdits))
            {
                yield return StepPurposeDataModelType.Calibration;
            }

            if (IsChannelNormalizationAvailableOrUsed(variableEdits))
            {
                yield return StepPurposeDataModelType.ChannelNormalization;
            }
        }

        /// <summary>
        /// The feature flag short-circuits, so the curve scan only happens when the feature is
        /// unavailable. The two helpers below follow the same pattern.
        /// </summary>
        private bool IsRMaxControlAvailableOrUsed(VariableEdits variableEdits)
        {
            if (_rMaxStepPurposeAvailable)
            {
                return true;
            }

            return IsStepPurposeUsed(variableEdits, StepPurposeDataModelType.RmaxControl);
        }

        private bool IsCalibrationAvailableOrUsed(VariableEdits variableEdits)
        {
            if (_calibrationStepPurposeAvailable)
            {
                return true;
            }

            return IsStepPurposeUsed(variableEdits, StepPurposeDataModelType.Calibration);
        }

        private bool IsChannelNormalizationAvailableOrUsed(VariableEdits variableEdits)
        {
            if (_channelNormalizationStepPurposeAvailable)
            {
                return true;
            }

            return IsStepPurposeUsed(variableEdits, StepPurposeDataModelType.ChannelNormalization);
        }

        /// <summary>
        /// This returns true if any editable curve's StepPurpose equals stepType. With no editable
        /// curves, Any yields false, so only feature-enabled optional purposes are offered.
        /// </summary>
        private static bool IsStepPurposeUsed(VariableEdits variableEdits, StepPurposeDataModelType stepType)
        {
            return variableEdits.EditableCurves.Select(c => c.StepPurpose).Any(p => p == stepType);
        }
    }
}
