/*
 * Builds one run-detail model per RunMetadataModel from the data provider when constructed. All
 * run models share the provider's ChipEdits and receive this object as their callback, so their
 * edits are forwarded to this model's own optional callback. The change queries combine the run
 * models' answers with Any. Apply pushes every run model's edits, then calls EditsPerformed on the
 * chip edits and records that changes were applied.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.VariableEdit;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders;

namespace Solrato.Platform20.Evaluation.RunPropertiesEditor.Models
{
    /// <summary>
    /// Model for the editable Evaluation properties of the runs.
    /// </summary>
    public class EvaluationPropertiesModel : IEvaluationPropertiesRunDetailsChipModelCallback
    {
        private readonly IEvaluationPropertiesModelCallback _callback;
        private readonly List<EvaluationPropertiesRunDetailsChipModel> _runDetailModels;
        private readonly ChipEdits _chipEdits;
        /// <summary>
        /// Becomes true only in Apply and is never reset here, so WasChangesApplied reports whether
        /// Apply has run at least once.
        /// </summary>
        private bool _changesApplied = false;

        internal bool IsGxPPublishedProcedure { get; }
        /// <summary>
        /// Read through the provider on every access rather than cached.
        /// </summary>
        internal EvaluationMetadata EvaluationMetadata => _dataProvider.EvaluationMetadata;
        internal PublishedVersionModel PublishedVersionModel => _dataProvider.PublishedVersionModel;

        private readonly IEvaluationPropertiesDataProvider _dataProvider;

        /// <summary>
        /// Constructor used in the normal flow.
        /// </summary>
        public EvaluationPropertiesModel(IEvaluationPropertiesDataProvider dataProvider, ChipEditsProvider chipEditsProvider, bool isGxPPublishedProcedure)
            : this(dataProvider, chipEditsProvider, isGxPPublishedProcedure, null)
        {
        }

        public EvaluationPropertiesModel(IEvaluationPropertiesDataProvider dataProvider,
            ChipEditsProvider chipEditsProvider,
            bool isGxPPublishedProcedure,
            IEvaluationPropertiesModelCallback callback)
        {
            _callback = callback;
            _dataProvider = dataProvider;
            IsGxPPublishedProcedure = isGxPPublishedProcedure;
            _chipEdits = chipEditsProvider.ChipEdits;
            // ToList runs the Select at once, so the list is fixed at construction.
            // RunMetadataModels() reads the provider live instead. The callback and provider
            // fields are assigned above because each run model receives this object and
            // PublishedVersionModel reads from the provider.
            _runDetailModels = _dataProvider.RunMetadataModels.Select(rm =>
            {
                return new EvaluationPropertiesRunDetailsChipModel(rm, _chipEdits, IsGxPPublishedProcedure, PublishedVersionModel, this);
            }).ToList();
        }

        internal IEnumerable<RunMetadataModel> RunMetadataModels()
        {
            return _dataProvider.RunMetadataModels;
        }

        public IEnumerable<EvaluationPropertiesRunDetailsChipModel> RunDetailModels()
        {
            // The read-only wrapper keeps callers from casting back to the List and changing which
            // run models this object holds.
            return _runDetailModels.AsReadOnly();
        }

        internal void Apply()
        {
            foreach (var runDetailModel in RunDetailModels())
            {
                runDetailModel.Apply();
            }

            // The chip edits are notified only after every run model has applied its values.
            _chipEdits.EditsPerformed();
            _changesApplied = true;
        }

        /// <summary>
        /// Each of these is false when there are no run models, since Any on an empty list is
        /// false.
        /// </summary>
        public bool IsAnythingChanged => _runDetailModels.Any(r => r.IsAnythingChanged());
        public bool IsCurveTypeOrChannelIncludeChanged => _runDetailModels.Any(r => r.IsCurveTypeOrChannelIncludeChanged());
        public bool IsLigandOrLigandWeightChanged => _runDetailModels.Any(r => r.IsLigandOrLigandWeightChanged());

        public bool WasChangesApplied()
        {
            return _changesApplied;
        }

        /// <summary>
        /// Called by run models; with no callback set the notification is dropped.
        /// </summary>
        public void EditPerformed()
        {
            _callback?.EvaluationPropertiesEditPerformed();
        }
    }
}
