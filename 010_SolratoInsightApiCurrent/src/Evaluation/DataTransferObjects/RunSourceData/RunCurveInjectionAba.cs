/*
 * Aba injection data: the solution, control type, molecular weight and contact time, plus a
 * flanking solution with its own plate and pre-analyte contact time, and the main Plate.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.RunSourceData
{
    public class RunCurveInjectionAba
    {
        public string Solution { get; set; }
        public EnumData ControlType { get; set; }
        public NullableDoubleBase64 MolecularWeight { get; set; }
        public short? ContactTime { get; set; }

        public string AbaFlankingSolution { get; set; }
        public Plate AbaFlankingPlate { get; set; }
        public short? AbaPreAnalyteContactTime { get; set; }

        public Plate Plate { get; set; }
    }
}
