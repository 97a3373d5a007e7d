/*
 * Describes one flow-cell channel: its number, separate enabled and included flags, its sensorgram
 * type as EnumData, and the ligand details. LigandMolecularWeight is a nullable int, while
 * LigandLevel uses the Converters type NullableDoubleBase64.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;
 // ReSharper disable CheckNamespace

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvalProperties
{
    public class ChipFlowCellChannel
    {
        public int ChannelNumber { get; set; }
        public bool IsEnabled { get; set; }
        public bool IsIncluded { get; set; }
        public EnumData SensorgramType { get; set; }
        public string Ligand { get; set; }
        public int? LigandMolecularWeight { get; set; }
        public NullableDoubleBase64 LigandLevel { get; set; }
        public string ImmobilizationRunName { get; set; }
        /// <summary>
        /// Timestamp is a plain string, so no date format is enforced here.
        /// </summary>
        public string Timestamp { get; set; }
    }
}
