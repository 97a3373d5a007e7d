using System;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.Styling.Coloring
{
    /// <summary>
    /// A service that extracts the relevant information pertinent to heat map cell coloring, provided color mode and cell data.
    /// </summary>
    public class HeatMapColorByExtractor
    {
        /// <summary>
        /// Gets and sets the color mode for this extractor.
        /// </summary>
        public HeatMapColorByMode Mode { get; set; }

        /// <summary>
        /// Generates color settings for the given interaction in the given heat map.
        /// </summary>
        public HeatMapColorByParameters GetParameters(IHeatMapCellData data, IHeatMapCellData mirror)
        {
            // Mirror is checked but not otherwise used by either mode.
            if (mirror == null)
            {
                throw new ArgumentNullException(nameof(mirror));
            }
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }
            switch (Mode)
            {
                case HeatMapColorByMode.BlockingCharacteristics:
                    return new HeatMapColorByParameters(data.Interaction.Blocking);
                case HeatMapColorByMode.Bin:
                    // NoData gives a null bin, same bin in both gives that bin, and differing bins
                    // give -1; for example bins 3 and 3 give 3, while 3 and 5 give -1.
                    return new HeatMapColorByParameters(data.Interaction.Blocking == Models.EpitopeBinningBlockResponse.NoData ? null : (data.First.BinId == data.Second.BinId ? data.First.BinId : -1));
                default:
                    // Variable mode and any other mode are not handled here and throw.
                    throw new NotSupportedException();
            }
        }
    }
}
