/*
 * Blank subtraction mode as EnumData, with the nested UseOtherBlanksSettings kept alongside it.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.KineticsAffinity
{
    public class BlankSettings
    {
        public EnumData BlankSubtractionMode { get; set; }
        public UseOtherBlanksSettings UseOtherBlanksSettings { get; set; }
    }
}
