/*
 * Builds a table preview of chip spots as rows of text cells. The header row has a blank corner
 * cell, then "Channel n" for each distinct channel in ascending order. Each distinct flow cell, in
 * ascending order, adds one row: its name, then per channel "Active", "Reference" or an empty
 * string when no spot exists there. For example, spots (channel 1, flow cell F, Act) and (channel
 * 2, flow cell F, Ref) give ["", "Channel 1", "Channel 2"] and ["Flow cell " + F's display name,
 * "Active", "Reference"].
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.RunPropertiesEditor.Models.Template;

namespace Solrato.Platform20.Evaluation.RunPropertiesEditor.ViewModels.Template
{
    public class ChipSpotGroupPreviewViewModel : EvaluationMethodGroupViewModel
    {
        private readonly ChipSpotGroupTemplateModel _model;
        public IEnumerable<ChipSpotRowPreviewViewModel> Rows { get; }

        public ChipSpotGroupPreviewViewModel(ChipSpotGroupTemplateModel chipSpotGroupTemplateModel)
            : base("Properties", PassThroughNonNull(chipSpotGroupTemplateModel).GroupId)
        {
            if (chipSpotGroupTemplateModel == null) throw new ArgumentNullException(nameof(chipSpotGroupTemplateModel));

            _model = chipSpotGroupTemplateModel;

            var rows = new List<ChipSpotRowPreviewViewModel>();

            var channels = _model.ChipSpots
                .Select(s => s.Channel)
                .Distinct()
                .OrderBy(c => c)
                .ToList();

            var flowCells = _model.ChipSpots
                .Select(s => s.FlowCell)
                .Distinct()
                .OrderBy(f => f)
                .ToList();

            // The empty first cell sits above the flow cell name column, keeping the header
            // aligned with the data rows.
            var firstRow = new List<string>() { "" };
            firstRow.AddRange(channels.Select(channel => string.Format(CultureInfo.CurrentCulture, "Channel {0}", channel)));
            rows.Add(new ChipSpotRowPreviewViewModel(firstRow));

            foreach (var flowCellType in flowCells)
            {
                var rowList = new List<string>() { string.Format(CultureInfo.CurrentCulture, "Flow cell {0}", flowCellType.ToDisplayName()) };
                // Cells follow the order of the channel list, so each column lines up with its
                // header.
                rowList.AddRange(channels.Select(channel => ToCurveTypeText(channel, flowCellType)));
                rows.Add(new ChipSpotRowPreviewViewModel(rowList));
            }

            Rows = rows;
        }

        private static ChipSpotGroupTemplateModel PassThroughNonNull(ChipSpotGroupTemplateModel chipSpotGroupTemplateModel)
        {
            if (chipSpotGroupTemplateModel == null) throw new ArgumentNullException(nameof(chipSpotGroupTemplateModel));
            return chipSpotGroupTemplateModel;
        }

        private string ToCurveTypeText(int channel, FlowCellType flowCellType)
        {
            // When several spots share a channel and flow cell, only the first one is shown.
            var chipSpot = _model.ChipSpots.FirstOrDefault(c => c.Channel == channel && c.FlowCell == flowCellType);

            if (chipSpot == null)
                return "";

            switch (chipSpot.CurveType)
            {
                case SensorgramType.Act:
                    return "Active";
                case SensorgramType.Ref:
                    return "Reference";
                default:
                    // Any curve type other than Act or Ref throws while the preview is being
                    // built.
                    throw new NotSupportedException();
            }
        }
    }
}
