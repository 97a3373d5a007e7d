/*
 * Pairs an injection type with a concentration unit type, both EnumData. The display string is
 * stored alongside them and is not derived from them here.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;
// ReSharper disable CheckNamespace

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.RunSourceData
{
    public class RunConcentrationUnit
    {
        public EnumData InjectionType { get; set; }
        public EnumData ConcentrationUnitType { get; set; }
        public string ConcentrationUnitAsDisplayString { get; set; }
    }
}
