/*
 * A named fit parameter with an EnumData fit choice. InitialValue is a string, so any parsing is
 * left to the reader.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.KineticsAffinity
{
    public class FitParameter
    {
        public string Parameter { get; set; }
        public EnumData Fit { get; set; }
        public string InitialValue { get; set; }
    }
}
