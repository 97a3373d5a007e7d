/*
 * Read-only source of an integer data collection rate.
 */
namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    public interface IDataCollectionRateCallback
    {
        int DataCollectionRate { get; }
    }
}
