/*
 * Serializable state of one flow cell channel: number, enabled and included flags, sensorgram
 * type, ligand name, molecular weight and level, immobilization run name and timestamp.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
    [DataContract]
    public class ReportChipFlowCellChannel
    {
        [DataMember]
        public int ChannelNumber { get; set; }

        [DataMember]
        public bool IsEnabled { get; set; }

        [DataMember]
        public bool IsIncluded { get; set; }

        [DataMember]
        public string SensorgramType { get; set; }

        [DataMember]
        public string Ligand { get; set; }

        [DataMember]
        public int? LigandMolecularWeight { get; set; }

        /// <summary>
        /// Not a data member. A null level serializes as a null string and a null string reads back
        /// as null; any other value goes through Base64Converter.
        /// </summary>
        public double? LigandLevel { get; set; }

        [DataMember]
        public string LigandLevelNullableBase64 { get => LigandLevel == null ? null : Base64Converter.DoubleToBase64(LigandLevel.Value); set => LigandLevel = value == null ? default(double?) : Base64Converter.Base64ToDouble(value); }

        [DataMember]
        public string ImmobilizationRunName { get; set; }

        [DataMember]
        public string Timestamp { get; set; }
    }
}
