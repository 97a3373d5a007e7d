/*
 * Wraps one run's chip metadata and builds, on request, one model per flow cell and channel. Each
 * model is fed the stored edit entity, the chip spot data and the enabled flag, all taken from the
 * chip edits. Spot models report edits back through this object, which passes them on to its own
 * callback. The change queries and Apply only see spots already requested through ChipSpotModel,
 * because the cache is the only collection they walk. Channels and flow cell types are derived
 * again from the chip data on every read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.VariableEdit;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.RunPropertiesEditor.Models
{
    public class EvaluationPropertiesRunDetailsChipModel : IEvaluationPropertiesChipSpotModelCallback
    {
        private readonly IEvaluationPropertiesRunDetailsChipModelCallback _callback;
        private readonly ChipEdits _chipEdits;

        public RunMetadataModel RunMetadataModel { get; }
        public ChipDataModel ChipData => RunMetadataModel.ChipData;
        public bool IsGxPPublishedProcedure { get; }
        public PublishedVersionModel PublishedVersionModel { get; }
        
        private IEnumerable<ChipSpotFlowCellDataModel> ChipSpotFlowCellData => RunMetadataModel.ChipData.ChipSpotFlowCellData;
        /// <summary>
        /// Recomputed on each access, e.g. flow cells holding channels {2,1} and {1,3} give
        /// [1,2,3].
        /// </summary>
        public IReadOnlyCollection<int> Channels => ChipSpotFlowCellData.SelectMany(f => f.Items).Select(s => s.Channel).Distinct().OrderBy(c => c).ToList();
        /// <summary>
        /// Flow cell numbers are deduplicated and sorted before conversion, so the order follows
        /// the numbers.
        /// </summary>
        public IReadOnlyCollection<FlowCellType> FlowCellTypes => ChipSpotFlowCellData.Select(f => f.FlowCell).Distinct().OrderBy(n => n).Select(n => n.ToFlowCellType()).ToList();

        public bool ImmobilizationDateHasTime => RunMetadataModel.ChipData.ImmobilizationDateHasTime;

        internal EvaluationPropertiesRunDetailsChipModel(RunMetadataModel runMetaData, ChipEdits chipEdits, bool isGxPPublishedProcedure, PublishedVersionModel publishedVersionModel, IEvaluationPropertiesRunDetailsChipModelCallback callback)
        {
            RunMetadataModel = runMetaData;
            _callback = callback;
            _chipEdits = chipEdits;
            IsGxPPublishedProcedure = isGxPPublishedProcedure;
            PublishedVersionModel = publishedVersionModel;
        }

        /// <summary>
        /// Keyed by (flow cell, channel). Each entry is built once and reused, so edits held in a
        /// spot model survive repeated lookups.
        /// </summary>
        private readonly Dictionary<Tuple<FlowCellType, int>, EvaluationPropertiesChipSpotModel> _chipSpots = new Dictionary<Tuple<FlowCellType, int>, EvaluationPropertiesChipSpotModel>();
        public EvaluationPropertiesChipSpotModel ChipSpotModel(FlowCellType flowCell, int channel)
        {
            if (_chipSpots.TryGetValue(new Tuple<FlowCellType, int>(flowCell, channel), out var result))
            {
                return result;
            }

            var editClipSpotEntity = _chipEdits.ChipSpotEntity(RunMetadataModel.RunId, flowCell, channel);
            // Single throws if the flow cell, or the channel within it, is missing or appears more
            // than once.
            var chipSpot = ChipData.ChipSpotFlowCellData.Single(c => c.FlowCell == flowCell.ToFlowCellNumber()).Items.Single(c => c.Channel == channel);
            var isIncluded = IsChannelEnabled(flowCell, channel);

            var chipModel = new EvaluationPropertiesChipSpotModel(editClipSpotEntity, chipSpot, isIncluded, this);
            // Cached only after construction succeeds, so a failed lookup leaves no entry.
            _chipSpots[new Tuple<FlowCellType, int>(flowCell, channel)] = chipModel;
            return chipModel;
        }

        private bool IsChannelEnabled(FlowCellType flowCell, int channel)
        {
            return _chipEdits.IsChannelEnabled(RunMetadataModel.RunId, flowCell, channel);
        }

        public static bool IsCurveTypeSelectionAvailable(FlowCellType flowCell)
        {
            // True only for the four listed flow cells; any other FlowCellType value gives false.
            return flowCell == FlowCellType.One || flowCell == FlowCellType.Two || flowCell == FlowCellType.Three || flowCell == FlowCellType.Four;
        }

        /// <summary>
        /// Only cached spots are checked, so a spot never requested counts as unchanged.
        /// </summary>
        public bool IsAnythingChanged()
        {
            return _chipSpots.Any(cs => cs.Value.Dirty);
        }

        public bool IsCurveTypeOrChannelIncludeChanged()
        {
            return _chipSpots.Any(cs => cs.Value.IsDirtyCurveTypeOrChannelInclude);
        }

        public bool IsLigandOrLigandWeightChanged()
        {
            return _chipSpots.Any(cs => cs.Value.IsDirtyLigandOrLigandWeight);
        }

        /// <summary>
        /// Applies each cached spot model; spots never opened through ChipSpotModel are not
        /// touched.
        /// </summary>
        public void Apply()
        {
            foreach (var chipSpot in _chipSpots.Values)
            {
                chipSpot.Apply();
            }
        }

        public void EditPerformed()
        {
            // With no callback set, an edit notification is simply dropped.
            _callback?.EditPerformed();
        }
    }
}
