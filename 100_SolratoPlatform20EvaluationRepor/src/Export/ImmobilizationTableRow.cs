/*
 * Adapts one flow cell channel and its flow cell index into the string cells of an immobilization
 * table row. Integers use invariant culture, molecular weight and level use the shared four-digit
 * fixed point or scientific format, and timestamps go through the export date formatter.
 */
using System.Globalization;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;

namespace Solrato.Platform20.Evaluation.ReportToolBusiness.Models.Export
{
    internal class ImmobilizationTableRow
    {
        private readonly int _flowCellIndex;
        private readonly ReportChipFlowCellChannel _flowCellChannel;

        public ImmobilizationTableRow(int flowCellIndex, ReportChipFlowCellChannel flowCellChannel)
        {
           _flowCellIndex = flowCellIndex;
           _flowCellChannel = flowCellChannel;
        }

        /// <summary>
        /// Invariant culture keeps the digits the same whatever the user's locale.
        /// </summary>
        internal string FlowCell => _flowCellIndex.ToString(CultureInfo.InvariantCulture);
        internal string Channel => _flowCellChannel.ChannelNumber.ToString(CultureInfo.InvariantCulture);
        internal string SensorgramType => _flowCellChannel.SensorgramType;
        internal string Ligand => _flowCellChannel.Ligand;
        /// <summary>
        /// Molecular weight and level are formatted identically, so both columns line up in the
        /// same number style.
        /// </summary>
        internal string MolecularWeight => ValueFormatter.Format(_flowCellChannel.LigandMolecularWeight, ValueFormatType.FourDigitsFixedPointOrScientific);
        internal string Level => ValueFormatter.Format(_flowCellChannel.LigandLevel, ValueFormatType.FourDigitsFixedPointOrScientific);

        internal string RunName => _flowCellChannel.ImmobilizationRunName;

        /// <summary>
        /// The timestamp arrives as a string and is only reformatted, not parsed here.
        /// </summary>
        internal string TimeStamp => FormatDate(_flowCellChannel.Timestamp);

        private string FormatDate(string s)
        {
            return ExportFormatting.FormatDateAndTime(s);
        }
    }
}
