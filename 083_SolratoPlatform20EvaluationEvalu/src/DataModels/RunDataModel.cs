/*
 * Holds a run's identity and metadata and answers run-level questions by delegating to a shared
 * IRunDataModelDataProvider, passing its own order index or run id. Provider-backed values are
 * fetched on every property read and not cached. Ids and RunNumber are fixed at construction.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    using System;

    /// <summary>
    /// Data model for the Run entity.
    /// </summary>
    public class RunDataModel : IConcentrationTypeModel
    {
        private readonly ConcentrationUnitDataModelType _concentrationUnitDataModelType;
        /// <summary>
        /// Zero-based position of the run. RunNumber is derived from it, and the provider uses it
        /// to find the cumulative start cycle.
        /// </summary>
        private readonly int _runOrderIndex;
        private readonly IRunDataModelDataProvider _runDataModelDataProvider;

        public RunDataModel(IRunDataModelDataProvider runDataModelDataProvider, ConcentrationUnitDataModelType concentrationUnitDataModelType, Guid runId, int runOrderIndex, Guid chipId, RunMetadataModel runMedMetadataModel, PublishedVersionModel publishedVersionModel)
        {
            _runDataModelDataProvider         = runDataModelDataProvider;
            RunId                               = runId;
            ChipId                              = chipId;
            RunMetadataModel                    = runMedMetadataModel;
            PublishedVersionModel               = publishedVersionModel;
            _concentrationUnitDataModelType = concentrationUnitDataModelType;
            _runOrderIndex                      = runOrderIndex;
            // RunNumber is one-based: runOrderIndex 0 gives run 1, and index 2 gives run 3.
            RunNumber                           = _runOrderIndex + 1;
        }

        /// <summary>
        /// Leaves RunMetadataModel and PublishedVersionModel null.
        /// </summary>
        public RunDataModel(IRunDataModelDataProvider runDataModelDataProvider, ConcentrationUnitDataModelType concentrationUnitDataModelType, Guid runId, int runOrderIndex, Guid chipId)
            : this(runDataModelDataProvider, concentrationUnitDataModelType, runId, runOrderIndex, chipId, null, null)
        {
        }

        public Guid RunId { get; }

        public RunMetadataModel RunMetadataModel { get; }

        public PublishedVersionModel PublishedVersionModel { get; }

        public int RunNumber { get; }

        public int CumulativeStartCycleNumber
        {
            get
            {
                return _runDataModelDataProvider.CumulativeStartCycleNumber(_runOrderIndex);
            }
        }

        public bool IsSingleRun
        {
            get { return _runDataModelDataProvider.IsSingleRun(); }
        }

        public Guid ChipId { get; }

        public ConcentrationUnitDataModelType ConcentrationUnit
        {
            // The provider receives the run id and the unit stored at construction and decides
            // which unit to return. OriginalConcentrationUnit returns the stored constructor value
            // unchanged.
            get { return _runDataModelDataProvider.ConcentrationUnit(RunId, _concentrationUnitDataModelType); }
        }

        internal ConcentrationUnitDataModelType OriginalConcentrationUnit => _concentrationUnitDataModelType;
    }
}
