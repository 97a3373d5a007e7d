/*
 * Backs the creation of new evaluation items. It passes on availability flags from the item model
 * factory, reports whether any opened run is running, and asks the factory for plain or
 * kinetics-affinity item models. Each created item gets a GxP feature built from the mode and
 * evaluation flags stored at construction, with the item flag always false. The solvent correction
 * model is only held and given a callback.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models;
using System;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models
{
    public class NewEvaluationItemModel
    {
        private readonly IRunStatusProvider _runStatusProvider;
        private readonly bool _isGxPMode;
        private readonly bool _isGxPEvaluation;

        public NewEvaluationItemModel(IRunStatusProvider runStatusProvider,
            IEvaluationItemModelFactory evaluationItemModelFactory,
            SolventCorrectionModel solventCorrectionModel,
            bool isGxPMode,
            bool isGxPEvaluation,
            bool isDataIntegrationMode)
        {
            _runStatusProvider = runStatusProvider;
            _isGxPMode = isGxPMode;
            _isGxPEvaluation = isGxPEvaluation;
            IsExportJsonOrXmlAvailable = isDataIntegrationMode;

            EvaluationItemModelFactory = evaluationItemModelFactory;
            SolventCorrectionModel = solventCorrectionModel;
        }

        internal SolventCorrectionModel SolventCorrectionModel { get; }

        public IEvaluationItemModelFactory EvaluationItemModelFactory { get; }

        public bool IsExportJsonOrXmlAvailable { get; }

        public bool IsPredictionModelsItemAvailable => EvaluationItemModelFactory.IsPredictionModelsItemAvailable;

        public bool IsConcentrationItemAvailable => EvaluationItemModelFactory.IsConcentrationItemAvailable;

        public bool IsEpitopeBinningItemAvailable => EvaluationItemModelFactory.IsEpitopeBinningItemAvailable;

        public bool IsEpitopeBinningItemEnabled => EvaluationItemModelFactory.IsEpitopeBinningItemEnabled;

        /// <summary>
        /// Method creation is offered only when the evaluation is not a GxP evaluation, whatever
        /// the GxP mode.
        /// </summary>
        public bool IsCreateMethodAvailable => !_isGxPEvaluation;

        public void SetSolventCorrectionPerformedCallback(ISolventCorrectionPerformedCallback solventCorrectionPerformedCallback)
        {
            SolventCorrectionModel.SetSolventCorrectionPerformedCallback(solventCorrectionPerformedCallback);
        }

        public bool IsAnyRunRunning => _runStatusProvider.IsAnyOpenedRunRunning;

        public bool CreateEvaluationItemModel(Type itemType)
        {
            EvaluationItemModelFactory.CreateEvaluationItemModel(itemType, CreateGxPFeatureForManuallyAddedItems());
            // The factory call returns nothing, so true is returned in every case. Failures show
            // up only as exceptions, such as the ArgumentException GxPFeature throws for a GxP
            // evaluation outside GxP mode.
            return true;
        }

        public bool CreateKineticsAffinityEvaluationItemModel(KineticsAffinityPurpose kineticsAffinityPurpose)
        {
            EvaluationItemModelFactory.CreateKineticsAffinityEvaluationItemModel(kineticsAffinityPurpose, CreateGxPFeatureForManuallyAddedItems());
            return true;
        }

        private IGxPFeature CreateGxPFeatureForManuallyAddedItems()
        {
            // With the item flag false, GxP mode with a GxP evaluation yields None and GxP mode
            // with a standard evaluation yields Lockable. Without GxP mode the result is None.
            return GxPFeature.CreateGxPFeatureForEvaluationItem(_isGxPMode, _isGxPEvaluation, false);
        }
    }
}
