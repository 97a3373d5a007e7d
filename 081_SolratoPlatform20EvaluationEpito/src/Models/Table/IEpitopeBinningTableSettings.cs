namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Table
{
    /// <summary>
    /// To be used for a few table settings that (only) the Epitope binning table has.
    /// </summary>
    public interface IEpitopeBinningTableSettings
    {
        /// <summary>
        /// Settings that only the epitope binning table has; true when the table shows a single
        /// channel.
        /// </summary>
        bool IsSingleChannel { get; }
    }
}
