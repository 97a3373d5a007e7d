/*
 * Immutable table settings that carry only whether the data is single-channel.
 */
namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Table
{
    public class EpitopeBinningTableSettings : IEpitopeBinningTableSettings
    {
        public bool IsSingleChannel { get; }

        public EpitopeBinningTableSettings(
            bool isSingleChannel)
        {
            IsSingleChannel = isSingleChannel;
        }
    }
}
