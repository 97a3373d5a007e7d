/*
 * Builds the evaluation's curve data models from persisted run entities. CreateCurves shares one
 * RunDataModelDataProvider across all runs and gives each run its own FlowCellPairsModel.
 * CreateCurvesForRun first builds a RunDataModel holding chip, published version and run metadata,
 * then turns each used sensorgram curve, grouped by step and cycle, into an
 * EditableCurveDataModel. Each run's curves go to evaluationData.AddCurvesFromRun. The returned
 * flag is true when any run produced at least one curve.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Solrato.Platform20.DAL.Entity.DataGenerators;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    [SuppressMessage("ReSharper", "ObjectCreationAsStatement")]
    public static class DataModelFactory
    {
        /// <summary>
        /// Create curves data models  from all the curves persisted with the run entity.
        /// </summary>
        public static bool CreateCurves(IEnumerable<DataModelFactoryRun> runs, EvaluationData evaluationData, ImmobilizationRunNames immobilizationRunNames)
        {
            if (evaluationData == null)
            {
                throw new ArgumentNullException(nameof(evaluationData));
            }

            if (runs == null)
            {
                throw new ArgumentNullException(nameof(runs));
            }

            var newData = false;
            // Built once from evaluationData, so every RunDataModel created in this call refers to
            // the same provider.
            var runDataModelDataProvider = new RunDataModelDataProvider(evaluationData);
            var dataEdits = evaluationData.DataEdits;
            foreach (var run in runs)
            {
                // The flow cell pair model is rebuilt per run because it depends on that run's
                // environment keyword.
                var flowCellPairsModel = new FlowCellPairsModel(run.Entity.EnvironmentKeyWord);
                // The call comes before the OR so that it still runs for every remaining run after
                // newData has become true.
                newData = CreateCurvesForRun(run, evaluationData, runDataModelDataProvider, flowCellPairsModel, immobilizationRunNames, dataEdits) || newData;
            }
            return newData;
        }

        /// <summary>
        /// Create curve data models for a given procedure run.  Also creates a RunDataModel.
        /// </summary>
        /// <param name="run">
        /// The run entity
        /// </param>
        /// <param name="evaluationData">
        /// The evaluation data.
        /// </param>
        internal static bool CreateCurvesForRun(DataModelFactoryRun run, EvaluationData evaluationData, IRunDataModelDataProvider runDataModelDataProvider, FlowCellPairsModel flowCellPairsModel, ImmobilizationRunNames immobilizationRunNames, EvaluationDataEditsModel dataEdits)
        {
            if (evaluationData == null)
            {
                throw new ArgumentNullException(nameof(evaluationData));
            }

            if (run == null)
            {
                throw new ArgumentNullException(nameof(run));
            }

            // need to create the entire run, it's possible that this could be encountered first on a switch
            var runDataModelFactory = CreateRunDataModel(run, runDataModelDataProvider, immobilizationRunNames);

            // The run data model has to exist first because every CycleDataModel created below
            // references it.
            var cycles = CreateCurveDataModelsInternal(run.Entity, runDataModelFactory, dataEdits, flowCellPairsModel);
            // The last argument is true only for runs in the Running state.
            evaluationData.AddCurvesFromRun(run.Entity.RunId, cycles, run.Entity.State == RunState.Running);
            // A run with no used sensorgram curves is still passed to AddCurvesFromRun with an
            // empty list, but it reports false here.
            return cycles.Any();
        }

        private static List<EditableCurveDataModel> CreateCurveDataModelsInternal(Run runEntity, RunDataModel runDataModel, EvaluationDataEditsModel dataEdits, FlowCellPairsModel flowCellPairsModel)
        {
            var results = new List<EditableCurveDataModel>();

            // Cycles are grouped by the StepPurpose and StepName pair so that all cycles of one
            // step share a single StepDataModel. A null step name becomes an empty string.
            foreach (var cycleGroup in runEntity.Cycles.GroupBy(c => new { c.StepPurpose, c.StepName }))
            {
                var stepDataModel = new StepDataModel(runEntity.RunId, cycleGroup.Key.StepName ?? string.Empty, Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EnumConverter.MapByNameFast<CycleDataModel.StepPurposeDataModelType>(cycleGroup.Key.StepPurpose));
                foreach (var entity in cycleGroup)
                {
                    var cycleDataModel = new CycleDataModel(runDataModel, stepDataModel, entity.CycleNumber, entity.Temperature, entity.Locked);
                    // Only curves that are both sensorgram curves and marked as used become data
                    // models. The same list feeds the flow channel map and the loop below.
                    var allSensorGramUsedCurves = entity.Curves.Where(e => e.IsSensorgramCurve()).Where(e => e.IsUsed).ToList();

                    // The map is built per cycle from that cycle's curves and is then indexed by
                    // each curve's spot flow channel to get its injection index.
                    var flowChannelToInjectionIndexConverter = InjectionIndexConverter.CreateFlowChannelMap(allSensorGramUsedCurves);
                    foreach (var curveEntity in allSensorGramUsedCurves)
                    {
                        results.Add(CurveDataModelFactory.CreateCurveDataModel(curveEntity, cycleDataModel, flowChannelToInjectionIndexConverter[curveEntity.Spot.FlowChannel], dataEdits, flowCellPairsModel, entity.Locked));
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// The run's collection rate is the largest rate over its cycles, using each cycle's first
        /// used sensorgram curve. For example, cycles with x deltas of 0.1 and 0.5 give rates 10
        /// and 2, so the result is 10. If no cycle has such a curve, the result is NaN. The step
        /// grouping does not affect the result.
        /// </summary>
        private static float CalculateCollectionRate(Run runEntity)
        {
            var rates = new List<float>();
            foreach (var cycleGroup in runEntity.Cycles.GroupBy(c => new { c.StepPurpose, c.StepName }))
            {
                foreach (var entity in cycleGroup)
                {
                    var curveEntity = entity.Curves.Where(e => e.IsSensorgramCurve()).FirstOrDefault(e => e.IsUsed);
                    if (curveEntity != null)
                    {
                        rates.Add(CalculateCollectionRate(curveEntity));
                    }
                }
            }

            if (!rates.Any())
            {
                return float.NaN;
            }

            return rates.Max();
        }

        /// <summary>
        /// The rate is the reciprocal of the curve's first x delta: a delta of 0.25 gives 4. With
        /// no deltas, FirstOrDefault yields 0, and a zero or negative delta returns NaN.
        /// </summary>
        private static float CalculateCollectionRate(Curve entity)
        {
            decimal delta = entity.XDeltaValues.Select(x => x.DeltaValue).FirstOrDefault();
            if (delta > 0)
            {
                return 1 / (float)delta;
            }

            return float.NaN;
        }

        private static RunDataModel CreateRunDataModel(DataModelFactoryRun run, IRunDataModelDataProvider runDataModelDataProvider, ImmobilizationRunNames immobilizationRunNames)
        {
            // One flow cell model per distinct flow cell, in ascending order. A missing chip
            // gives an empty list.
            var chipSpotFlowCells = run.Entity.Chip?.ChipSpots.Select(c => c.Spot.FlowCell).Distinct().OrderBy(f => f).Select(f => new ChipSpotFlowCellDataModel(f, CreateChipSpotDataForFlowCell(run.Entity, f, immobilizationRunNames))).ToList() ?? new List<ChipSpotFlowCellDataModel>();

            // The instrument's Type string is mapped by name onto InstrumentType. When there is no
            // instrument, the mapping receives null.
            var instrumentType = (run.Entity.Instrument?.Type).MapByNameFast<InstrumentType>();
            // Chip content counts as valid only when the instrument type maps to Solrato8K or
            // Solrato8KPlus.
            var isChipContentValid = instrumentType == InstrumentType.Solrato8K || instrumentType == InstrumentType.Solrato8KPlus;
            // When the run has no chip, these fields fall back to Guid.Empty, empty strings and
            // DateTimeOffset.MinValue.
            var chipDataModel = new ChipDataModel(run.Entity.Chip?.ChipId ?? Guid.Empty,
                run.Entity.Chip?.Name ?? string.Empty,
                run.Entity.Chip?.ChipType ?? string.Empty,
                run.Entity.Chip?.LotNumber ?? string.Empty,
                run.Entity.Chip?.FirstDockDate ?? DateTimeOffset.MinValue,
                run.Entity.Chip?.LastModDate ?? DateTimeOffset.MinValue,
                run.Entity.Chip?.LastUseDate ?? DateTimeOffset.MinValue,
                isChipContentValid,
                chipSpotFlowCells);

            var publishedVersionModel = CreatePublishedVersionModel(run.Entity.PublishedVersion, run.FullPublishedProcedureFolderPath);
            // RunOrderIndex is zero-based and the displayed run number is one-based, so index 0
            // becomes run 1.
            var runNumber = run.RunOrderIndex + 1;
            var runMetadataModel = CreateRunMetadataModel(run.Entity, runNumber, run.FullRunFolderPath, instrumentType, publishedVersionModel, chipDataModel);
            // The RunDataModel receives the zero-based order index directly, while the metadata
            // carries the one-based number.
            var runDataModel = new RunDataModel(runDataModelDataProvider, Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EnumConverter.MapByNameFast<ConcentrationUnitDataModelType>(run.Entity.ConcentrationUnitType), run.Entity.RunId, run.RunOrderIndex, run.Entity.Chip?.ChipId ?? Guid.Empty, runMetadataModel, publishedVersionModel);
            return runDataModel;
        }

        private static RunMetadataModel CreateRunMetadataModel(Run entity, int runNumber, string fullRunFolderPath, InstrumentType instrumentType, PublishedVersionModel publishedVersionModel, ChipDataModel chipData)
        {
            // The method template name is filled only when there is no available published
            // version. The MDL flag needs both a UsedMdl and a template of type Mdl. The tool
            // driver flag needs a RunType whose application type is ToolDriver. The cycle count
            // includes every cycle, with or without curves.
            var runMetadata = new RunMetadataModel(entity.RunId,
                runNumber,
                entity.Folder,
                fullRunFolderPath,
                entity.Name,
                entity.Description,
                entity.ModifiedDate,
                entity.ModifiedBySolratoUser?.FullName ?? string.Empty,
                instrumentType,
                entity.Instrument?.InstrumentId ?? 0,
                entity.CreateDate,
                entity.CreatedBySolratoUser?.FullName ?? string.Empty,
                entity.CreatedBySolratoUser?.IdentityName ?? string.Empty,
                entity.MethodTemplate != null && !publishedVersionModel.IsAvailable ? entity.MethodTemplate.Name : string.Empty,
                entity.UsedMdl != null && entity.MethodTemplate?.MethodTemplateType == MethodTemplateType.Mdl,
                entity.RunType != null && entity.RunType.ApplicationType == RunTypeEnumeration.ToolDriver,
                entity.Cycles.Count,
                entity.StopDate,
                chipData,
                CalculateCollectionRate(entity),
                entity.RunningBuffer,
                entity.MethodTemplateAsXml);

            return runMetadata;
        }

        private static PublishedVersionModel CreatePublishedVersionModel(PublishedVersion entity, string fullPublishedFolderPath)
        {
            var name = entity?.PublishedProcedure?.Name ?? string.Empty;
            // A run without a published version gets the not-available model, which in turn
            // suppresses nothing but the template name rule in CreateRunMetadataModel.
            if (entity == null)
            {
                return PublishedVersionModel.CreateNotAvailable();
            }

            // The published folder path joins the given root and the procedure name with a
            // backslash, so "Root" and "Assay" give "Root\Assay". Without a name the path is empty
            // rather than the bare root.
            return new PublishedVersionModel(entity.PublishedProcedureId, name, entity.VersionNumber, !string.IsNullOrEmpty(name) ? fullPublishedFolderPath + @"\" + name : string.Empty, entity.CreatedBy?.FullName ?? string.Empty, entity.CreatedBy?.IdentityName ?? string.Empty, entity.EffectiveDate);
        }

        private static List<ChipSpotDataModel> CreateChipSpotDataForFlowCell(Run run, int flowCell, ImmobilizationRunNames immobilizationRunNames)
        {
            if (run.Chip == null)
            {
                return new List<ChipSpotDataModel>();
            }

            // Selects the chip spots on the requested flow cell, orders them by flow channel, and
            // resolves each spot's immobilization run name from its RunId.
            return run.Chip.ChipSpots.ToList().Where(s => s.Spot.FlowCell.Equals((short)flowCell)).ToList().OrderBy(c => c.Spot.FlowChannel).ToList().Select(persistedChipSpot => new ChipSpotDataModel(persistedChipSpot.Spot.FlowCell, persistedChipSpot.Spot.FlowChannel, persistedChipSpot.LigandName, immobilizationRunNames.GetRunName(persistedChipSpot.RunId), persistedChipSpot.ImmobilizationLevel, persistedChipSpot.ImmobilizationDate)).ToList();
        }
    }
}
