/*
 * Alignment choices for epitope binning. Each axis pairs an EnumData alignment type with a string
 * naming what to align to, and normalization adds its own type plus lower and upper targets.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.EpitopeBinning
{
    public class EpitopeAlignment
    {
        public EnumData XAxisAlignmentType { get; set; }
        public string XAxisAlignTo { get; set; }
        public EnumData YAxisAlignmentType { get; set; }
        public string YAxisAlignTo { get; set; }
        /// <summary>
        /// UseNormalization is stored separately from NormalizeAlignmentType, so a type can be set
        /// while normalization is off.
        /// </summary>
        public bool UseNormalization { get; set; }
        public EnumData NormalizeAlignmentType { get; set; }
        public string NormalizeLowerAlignTo { get; set; }
        public string NormalizeUpperAlignTo { get; set; }
    }
}
