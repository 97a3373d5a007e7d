/*
 * Data for one lettered part, A to E, of the dual and poly injections: solution, control type,
 * contact time, concentration, molecular weight and plate.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.RunSourceData
{
    public class RunCurveSubInjectionDataDualAndPoly
    {
        public string Solution { get; set; }
        public EnumData ControlType { get; set; }
        public short? ContactTime { get; set; }
        public NullableDoubleBase64 Concentration { get; set; }
        public NullableDoubleBase64 MolecularWeight { get; set; }
        public Plate Plate { get; set; }
    }
}
