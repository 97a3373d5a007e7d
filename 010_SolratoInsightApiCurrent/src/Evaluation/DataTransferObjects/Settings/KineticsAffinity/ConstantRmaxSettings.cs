/*
 * Control Rmax response unit and control molecular weight, both stored as non-nullable
 * DoubleBase64 values.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;


namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.KineticsAffinity
{
    public class ConstantRmaxSettings
    {
        public DoubleBase64 ControlRmaxResponseUnit { get; set; }
        public DoubleBase64 ControlMolecularWeight { get; set; }
    }
}
