/*
 * Basic injection data: solution, control type as EnumData, molecular weight, and a nullable short
 * contact time. These are the same first four fields as RunCurveInjectionAba.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.RunSourceData
{
    public class RunCurveInjectionBasic
    {
        public string Solution { get; set; }
        public EnumData ControlType { get; set; }
        public NullableDoubleBase64 MolecularWeight { get; set; }
        public short? ContactTime { get; set; }
    }
}
