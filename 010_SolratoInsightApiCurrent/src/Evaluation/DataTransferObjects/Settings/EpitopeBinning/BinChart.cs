/*
 * Bin chart display options: toggles for connections and tags, a TagBy string, and EnumData
 * choices for where tags apply and where the legend goes.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.EpitopeBinning
{
    public class BinChart
    {
        public bool ShowBinConnections { get; set; }
        public bool ShowAntibodyTags { get; set; }
        public string TagBy { get; set; }
        public EnumData ApplyTagTo { get; set; }
        public EnumData LegendPlacement { get; set; }
    }
}
