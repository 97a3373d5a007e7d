/*
 * A keyed user variable with a numeric slot, a text slot and an IsNumericalValue flag. The class
 * keeps no consistency among the three.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.RunSourceData
{
    public class RunCurveUserDefinedVariable
    {
        public string Key { get; set; }
        public bool IsNumericalValue { get; set; }
        public NullableDoubleBase64 NumericalValue { get; set; }
        public string TextValue { get; set; }
    }
}
