/*
 * One entry of RunCurveInjection.SubInjections, carrying its own timing, flow, solution,
 * concentration and plate details. Each entry stores its SubInjectionIndex, and the list order is
 * not tied to that index here.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.RunSourceData
{
    public class RunCurveSubInjection
    {
        public EnumData InjectionType { get; set; }
        public DoubleBase64 StartTime { get; set; }
        public NullableDoubleBase64 StopTime { get; set; }
        public NullableDoubleBase64 DissociationEndTime { get; set; }
        public short? ContactTime { get; set; }
        public short? DissociationTime { get; set; }
        /// <summary>
        /// Flow uses the non-nullable DoubleBase64 type, while Concentration and MolecularWeight
        /// use NullableDoubleBase64.
        /// </summary>
        public DoubleBase64 Flow { get; set; }
        public short SubInjectionIndex { get; set; }
        public string Solution { get; set; }
        public EnumData ControlType { get; set; }
        public NullableDoubleBase64 Concentration { get; set; }
        public NullableDoubleBase64 MolecularWeight { get; set; }
        public Plate Plate { get; set; }
        public int? DepositionVolume { get; set; }
    }
}
