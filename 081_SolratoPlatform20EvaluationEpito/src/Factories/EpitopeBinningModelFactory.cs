using System;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveInjection;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.InjectionAssignments;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Table;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Sensorgram;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Factories
{
    /// <summary>
    /// Epitope binning model factory.
    /// </summary>
    public static class EpitopeBinningModelFactory
    {
        /// <summary>
        /// Creates an Epitope binning model with all values set to defaults.
        /// </summary>
        /// <param name="evaluationData">The evaluation data.</param>
        /// <param name="injectionAssignmentsProvider">Provider of design information for assigning injections.</param>
        /// <param name="curveFilterManager">Manages the curve filters.</param>
        /// <param name="markerModelFactory"> Factory that creates markers.</param>
        /// <param name="reportPointGenerator">Handles generating report points from curves.</param>
        /// <param name="despiker">Handles the despiking of curves.</param>
        /// <param name="gxPFeature">Determine if GxP feature is enabled.</param>
        /// <param name="auditTrailLogger">Logger that is used to log audit trail events.</param>
        /// <returns>The created model.</returns>
        public static EpitopeBinningModel CreateEpitopeBinningModelWithDefaultValues(EvaluationData evaluationData,
            EpitopeBinningInjectionAssignmentsProvider injectionAssignmentsProvider,
            CurveFilterManager curveFilterManager,
            IMarkerModelFactory markerModelFactory,
            IReportPointGenerator reportPointGenerator,
            IDespiker despiker,
            IGxPFeature gxPFeature,
            IAuditTrailLogger auditTrailLogger)
        {
            // These providers all read the same evaluation data. The from-entity path builds the
            // same set so both paths feed the internal factory alike.
            EvaluationItemDataProvider evaluationItemDataProvider = new EvaluationItemDataProvider(evaluationData);
            CurveFilterDataProvider curveFilterDataProvider = new CurveFilterDataProvider(evaluationData);
            UserDefinedVariableProvider userDefinedVariableProvider = new UserDefinedVariableProvider(evaluationData);
            CycleSubtractionDataProvider cycleSubtractionDataProvider = new CycleSubtractionDataProvider(evaluationData);

            // The default assignable injections are needed before the entity exists. Their model
            // supplies the immobilized ligand flag that decides the default grouping, and the same
            // instances are later handed to the internal model.
            var defaultAssignableInjectionsEntity = EpitopeBinningAssignableInjectionsModel.CreateDefaultEntity(injectionAssignmentsProvider);
            var defaultAssignableInjections = EpitopeBinningAssignableInjectionsModel.Create(defaultAssignableInjectionsEntity);
            EpitopeBinningEntity baseEntity = EpitopeBinningModel.CreateDefaultEntity(evaluationItemDataProvider.SingleRunAndChannelChecker,
                curveFilterDataProvider, injectionAssignmentsProvider, defaultAssignableInjectionsEntity, defaultAssignableInjections.AntigenInjection.IsImmobilizedLigand);
            // Each default creation gets a fresh Id. The from-entity path keeps whatever Id the
            // saved entity holds.
            baseEntity.Id = Guid.NewGuid();

            MarkerModelOwnerConnector markerModelOwnerConnector = new MarkerModelOwnerConnector();
            MarkerModel markerModel = markerModelFactory.CreateMarkerModel(markerModelOwnerConnector, baseEntity.MarkerAssignments);
            // Local marker assignments are synchronized with the global ones only when starting
            // from defaults. Saved assignments are used as stored.
            markerModel.SynchronizeLocalMarkerAssignmentsWithGlobal();

            // The columns depend on the included curves and the injection assignments, so they are
            // filled here rather than in the entity creator. Changes to the included curves after
            // this point do not update these columns.
            baseEntity.Columns.Columns = EpitopeBinningTableEntityCreator.CreateDefaultColumns(evaluationData.IsSingleRun(),
                evaluationData.IsSingleChannel,
                evaluationData.IncludedCurves.ToList(), injectionAssignmentsProvider).ToList();

            var epitopeBinningInternalModelFactoryDataProviders = new EpitopeBinningInternalModelFactoryDataProviders(evaluationItemDataProvider,
                userDefinedVariableProvider, curveFilterDataProvider, cycleSubtractionDataProvider, injectionAssignmentsProvider);

            EpitopeBinningModel result = EpitopeBinningInternalModelFactory.CreateEpitopeBinningModel(epitopeBinningInternalModelFactoryDataProviders, curveFilterManager,
                reportPointGenerator, despiker, gxPFeature, auditTrailLogger, baseEntity, markerModel, markerModelOwnerConnector, defaultAssignableInjections);

            // The default boundaries and the bin chart metadata source are set only after the full
            // model exists, and only for new models. The from-entity path keeps the saved values.
            result.InitiateToDefaultBoundaries();
            result.InitiateToDefaultBinChartSelectedMetadataSource();
            return result;
        }

        /// <summary>
        /// Creates an epitope binning model form an entity.
        /// </summary>
        /// <param name="evaluationData">The evaluation data.</param>
        /// <param name="injectionAssignmentsProvider">Provider of design information for assigning injections.</param>
        /// <param name="curveFilterManager">Manages the curve filters.</param>
        /// <param name="epitopeBinningEntity">The Epitope binning entity to create the model from.</param>
        /// <param name="markers">Factory that creates markers.</param>
        /// <param name="reportPointGenerator">Handles generating report points from curves.</param>
        /// <param name="despiker">Handles the despiking of curves.</param>
        /// <param name="gxPFeature">Determine if GxP feature is enabled.</param>
        /// <param name="auditTrailLogger">Logger that is used to log audit trail events.</param>
        /// <returns>The created internal model.</returns>
        public static EpitopeBinningModel CreateEpitopeBinningModelFromEntity(EvaluationData evaluationData, EpitopeBinningInjectionAssignmentsProvider injectionAssignmentsProvider,
            CurveFilterManager curveFilterManager,
            EpitopeBinningEntity epitopeBinningEntity,
            IMarkerModelFactory markers,
            IReportPointGenerator reportPointGenerator,
            IDespiker despiker,
            IGxPFeature gxPFeature,
            IAuditTrailLogger auditTrailLogger)
        {
            MarkerModelOwnerConnector markerModelOwnerConnector = new MarkerModelOwnerConnector();
            MarkerModel markerModel = markers.CreateMarkerModel(markerModelOwnerConnector, epitopeBinningEntity.MarkerAssignments);

            EvaluationItemDataProvider evaluationItemDataProvider = new EvaluationItemDataProvider(evaluationData);
            CurveFilterDataProvider curveFilterDataProvider = new CurveFilterDataProvider(evaluationData);
            UserDefinedVariableProvider userDefinedVariableProvider = new UserDefinedVariableProvider(evaluationData);
            CycleSubtractionDataProvider cycleSubtractionDataProvider = new CycleSubtractionDataProvider(evaluationData);

            var epitopeBinningInternalModelFactoryDataProviders = new EpitopeBinningInternalModelFactoryDataProviders(evaluationItemDataProvider,
                userDefinedVariableProvider, curveFilterDataProvider, cycleSubtractionDataProvider, injectionAssignmentsProvider);

            // The assignable injections model is rebuilt from the saved entity, not from the
            // provider. Saved assignments therefore win over the current design defaults.
            EpitopeBinningAssignableInjectionsModel assignableInjectionsModel = EpitopeBinningAssignableInjectionsModel.Create(epitopeBinningEntity.AssignableInjections);

            EpitopeBinningModel result = EpitopeBinningInternalModelFactory.CreateEpitopeBinningModel(epitopeBinningInternalModelFactoryDataProviders, curveFilterManager,
                reportPointGenerator, despiker, gxPFeature, auditTrailLogger, epitopeBinningEntity, markerModel,
                markerModelOwnerConnector, assignableInjectionsModel);
            return result;
        }
    }
}
