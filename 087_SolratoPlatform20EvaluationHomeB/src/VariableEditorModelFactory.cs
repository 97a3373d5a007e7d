/*
 * Builds variable editor models and decides which step purposes the editor may offer. Feature
 * availability and the single-channel flag are read once at construction. On each Create call, the
 * purpose list is rebuilt from those flags plus the step purposes already present on the edited
 * curves, so a purpose whose feature is unavailable stays selectable while a curve uses it. The
 * given audit logger is wrapped in one adapter that every model created by this factory shares.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.Providers;
using static Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.CycleDataModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.VariableEdit;
using Solrato.Platform20.Evaluation.EvaluationManagement.Features;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.VariableEditor.Models;
using Solrato.Platform20.Common.FeatureManagement;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.HomeBusiness.Models
{
    public class VariableEditorModelFactory
    {
        private readonly EvaluationManagement.AuditTrail.IAuditTrailLogger _auditTrailLogger;
        private readonly bool _isSingleChannel;
        private readonly bool _rMaxStepPurposeAvailable;
        private readonly bool _calibrationStepPurposeAvailable;
        private readonly bool _channelNormalizationStepPurposeAvailable;

        public VariableEditorModelFactory(IFeatureManager featureManager, IAuditTrailLogger auditTrailLogger, bool isSingleChannel)
        {
            // The adapter turns the supplied IAuditTrailLogger into the
            // EvaluationManagement.AuditTrail interface that the models take.
            _auditTrailLogger = new AuditTrailLoggerAdapter(auditTrailLogger);
            _isSingleChannel = isSingleChannel;
            _rMaxStepPurposeAvailable = featureManager.IsAvailableFeature(VariableEditorFeatureValue.RMaxControl);
            _calibrationStepPurposeAvailable = featureManager.IsAvailableFeature(VariableEditorFeatureValue.Calibration);
            // With a single channel, channel normalization is never available as a feature, though
            // it still appears if a curve already uses it.
            _channelNormalizationStepPurposeAvailable = !isSingleChannel && featureManager.IsAvailableFeature(VariableEditorFeatureValue.ChannelNormalization);
        }

        internal VariableEditor.Models.VariablesModel Create(VariableEdits variableEdits, VariableEditEntity variableEditEntity, IVariablesModelCallback callback, IGxPFeature gxPFeature)
        {
            // Materialises the purpose list once here, so the curve scans run during Create rather
            // than each time the model enumerates the list.
            var availableStepPurposes = AvailableStepPurposes(variableEdits).ToList();
            return new VariableEditor.Models.VariablesModel(variableEdits, variableEditEntity, availableStepPurposes, callback, gxPFeature, _auditTrailLogger);
        }

        /// <summary>
        /// The order is fixed: seven purposes are always present, and the three optional ones keep
        /// their slots. For example, with only calibration available and no curve using RmaxControl
        /// or ChannelNormalization, the list is None, Startup, SolventCorrection, Analysis,
        /// Conditioning, Immobilization, General, Calibration, which is eight entries.
        /// </summary>
        private IEnumerable<StepPurposeDataModelType> AvailableStepPurposes(VariableEdits variableEdits)
        {
            yield return StepPurposeDataModelType.None;
            yield return StepPurposeDataModelType.Startup;
            yield return StepPurposeDataModelType.SolventCorrection;
            yield return StepPurposeDataModelType.Analysis;
            if (IsRMaxControlAvailableOrUsed(variableEdits)) yield return StepPurposeDataModelType.RmaxControl;
            yield return StepPurposeDataModelType.Conditioning;
            yield return StepPurposeDataModelType.Immobilization;
            yield return StepPurposeDataModelType.General;
            if (IsCalibrationAvailableOrUsed(variableEdits)) yield return StepPurposeDataModelType.Calibration;
            if (IsChannelNormalizationAvailableOrUsed(variableEdits)) yield return StepPurposeDataModelType.ChannelNormalization;
        }

        private bool IsRMaxControlAvailableOrUsed(VariableEdits variableEdits)
        {
            // An available feature short-circuits the curve scan.
            if (_rMaxStepPurposeAvailable)
                return true;

            return IsStepPurposeUsed(variableEdits, StepPurposeDataModelType.RmaxControl);
        }

        private bool IsCalibrationAvailableOrUsed(VariableEdits variableEdits)
        {
            if (_calibrationStepPurposeAvailable)
                return true;

            return IsStepPurposeUsed(variableEdits, StepPurposeDataModelType.Calibration);
        }

        private bool IsChannelNormalizationAvailableOrUsed(VariableEdits variableEdits)
        {
            if (_channelNormalizationStepPurposeAvailable)
                return true;

            return IsStepPurposeUsed(variableEdits, StepPurposeDataModelType.ChannelNormalization);
        }

        private static bool IsStepPurposeUsed(VariableEdits variableEdits, StepPurposeDataModelType stepType)
        {
            // Checks every editable curve's purpose. With no curves it returns false, so the
            // purpose then appears only when its feature is available.
            return variableEdits.EditableCurves.Select(c => c.StepPurpose).Any(p => p == stepType);
        }
    }
}
