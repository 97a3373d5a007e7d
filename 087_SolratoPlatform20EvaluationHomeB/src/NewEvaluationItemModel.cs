/*
 * Backs creation of new evaluation items: it exposes which item kinds the factory offers and
 * forwards creation requests to that factory. Each created item gets a GxP feature built from the
 * stored GxP mode and evaluation flags with the item flag set to false, so manually added items
 * are never GxP items. Solvent correction and run status come from the injected collaborators.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models;
using System;

namespace Solrato.Platform20.Evaluation.HomeBusiness.Models
{
    public class NewEvaluationItemModel
    {
        private readonly IRunStatusProvider _runStatusProvider;

        private readonly bool _isGxPMode;
        private readonly bool _isGxPEvaluation;

        public NewEvaluationItemModel(
            IRunStatusProvider runStatusProvider,
            IEvaluationItemModelFactory evaluationItemModelFactory,
            SolventCorrectionModel solventCorrectionModel,
            bool isGxPMode,
            bool isGxPEvaluation,
            bool isDataIntegrationMode)
        {
            _runStatusProvider = runStatusProvider;
            _isGxPMode = isGxPMode;
            _isGxPEvaluation = isGxPEvaluation;
            // Exporting JSON or XML is offered only in data integration mode, and the flag is
            // fixed at construction.
            IsExportJsonOrXmlAvailable = isDataIntegrationMode;
            EvaluationItemModelFactory = evaluationItemModelFactory;
            SolventCorrectionModel = solventCorrectionModel;
        }

        public SolventCorrectionModel SolventCorrectionModel { get; }

        public IEvaluationItemModelFactory EvaluationItemModelFactory { get; }

        public bool IsExportJsonOrXmlAvailable { get; }

        public bool IsPredictionModelsItemAvailable => EvaluationItemModelFactory.IsPredictionModelsItemAvailable;

        public bool IsConcentrationItemAvailable => EvaluationItemModelFactory.IsConcentrationItemAvailable;

        public bool IsEpitopeBinningItemAvailable => EvaluationItemModelFactory.IsEpitopeBinningItemAvailable;

        public bool IsEpitopeBinningItemEnabled => EvaluationItemModelFactory.IsEpitopeBinningItemEnabled;

        /// <summary>
        /// Creating a method is unavailable for GxP evaluations, whatever the GxP mode.
        /// </summary>
        public bool IsCreateMethodAvailable => !_isGxPEvaluation;

        public void SetSolventCorrectionPerformedCallback(ISolventCorrectionPerformedCallback solventCorrectionPerformedCallback)
        {
            SolventCorrectionModel.SetSolventCorrectionPerformedCallback(solventCorrectionPerformedCallback);
        }

        /// <summary>
        /// Read from the provider on each access, not cached.
        /// </summary>
        public bool IsAnyRunRunning => _runStatusProvider.IsAnyOpenedRunRunning;

        /// <summary>
        /// Returns true whenever the factory call returns without throwing.
        /// </summary>
        public bool CreateEvaluationItemModel(Type itemType)
        {
            EvaluationItemModelFactory.CreateEvaluationItemModel(itemType, CreateGxPFeatureForManuallyAddedItems());
            return true;
        }

        public bool CreateKineticsAffinityEvaluationItemModel(KineticsAffinityPurpose kineticsAffinityPurpose)
        {
            EvaluationItemModelFactory.CreateKineticsAffinityEvaluationItemModel(kineticsAffinityPurpose, CreateGxPFeatureForManuallyAddedItems());
            return true;
        }

        /// <summary>
        /// Passes false for the item flag. In GxP mode this yields Lockable for a standard
        /// evaluation and None for a GxP one. Outside GxP mode, a GxP evaluation makes the call
        /// throw ArgumentException.
        /// </summary>
        private EvaluationManagement.Interfaces.IGxPFeature CreateGxPFeatureForManuallyAddedItems()
        {
            return GxPFeature.CreateGxPFeatureForEvaluationItem(_isGxPMode, _isGxPEvaluation, false);
        }
    }
}
