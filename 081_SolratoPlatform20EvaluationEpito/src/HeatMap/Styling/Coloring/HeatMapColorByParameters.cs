using System;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.Styling.Coloring
{
    /// <summary>
    /// Immutable class for holding data pertinent to the display of colors.
    /// </summary>
    public struct HeatMapColorByParameters : IEquatable<HeatMapColorByParameters>
    {
        /// <summary>
        /// Returns the color mode of the current color constructed from these settings.
        /// </summary>
        public HeatMapColorByMode Mode { get; }
        /// <summary>
        /// Returns the normalized value of this cell in terms of the current mode's variable.
        /// </summary>
        public double NormalizedVariable { get; }
        /// <summary>
        /// Returns the bin ID for a bin mode color, if applicable.
        /// </summary>
        public int? BinId { get; }
        /// <summary>
        /// Returns the blocking type of a blocking characteristic mode color, if applicable.
        /// </summary>
        public EpitopeBinningBlockResponse BlockingType { get; }

        /// <summary>
        /// Constructs cell coloring settings for a variable mode bin.
        /// </summary>
        public HeatMapColorByParameters(double variable) : this(HeatMapColorByMode.Variable, EpitopeBinningBlockResponse.NoData, variable, -1)
        {
        }

        /// <summary>
        /// Generates a color by settings for a bin mode color.
        /// </summary>
        public HeatMapColorByParameters(int? bin) : this(HeatMapColorByMode.Bin, EpitopeBinningBlockResponse.NoData, 0, bin)
        {
        }

        /// <summary>
        /// Generates a color by settings for a blocking characteristics mode color.
        /// </summary>
        public HeatMapColorByParameters(EpitopeBinningBlockResponse blockingType) : this(HeatMapColorByMode.BlockingCharacteristics, blockingType, 0, -1)
        {
        }

        /// <summary>
        /// Every public constructor passes 0 for the variable except the variable mode one, so only
        /// that value can fail the range check.
        /// </summary>
        private HeatMapColorByParameters(HeatMapColorByMode mode, EpitopeBinningBlockResponse blockingType, double variable, int? binId)
        {
            // The range is inclusive, so 0 and 1 are accepted; NaN fails neither comparison and
            // passes.
            if (variable < 0.0 || 1.0 < variable)
            {
                throw new ArgumentException("Variable must be normalized to range [0, 1]", nameof(variable));
            }
            Mode = mode;
            NormalizedVariable = variable;
            BinId = binId;
            BlockingType = blockingType;
        }

        public override bool Equals(object obj)
        {
            return obj is HeatMapColorByParameters && Equals((HeatMapColorByParameters)obj);
        }

        public bool Equals(HeatMapColorByParameters other)
        {
            // Comparing the doubles exactly means values that differ only by rounding count as
            // unequal.
            return Mode == other.Mode &&
                   NormalizedVariable == other.NormalizedVariable &&
                   BinId == other.BinId &&
                   BlockingType == other.BlockingType;
        }

        public override int GetHashCode()
        {
            var hashCode = -1928891853;
            hashCode = hashCode * -1521134295 + Mode.GetHashCode();
            hashCode = hashCode * -1521134295 + NormalizedVariable.GetHashCode();
            hashCode = hashCode * -1521134295 + BinId.GetHashCode();
            hashCode = hashCode * -1521134295 + BlockingType.GetHashCode();
            return hashCode;
        }

        public static bool operator ==(HeatMapColorByParameters parameters1, HeatMapColorByParameters parameters2)
        {
            return parameters1.Equals(parameters2);
        }

        public static bool operator !=(HeatMapColorByParameters parameters1, HeatMapColorByParameters parameters2)
        {
            return !(parameters1 == parameters2);
        }
    }
}
