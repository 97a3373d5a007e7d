/*
 * Exposes a read-write flag saying whether analysable data is available.
 */
namespace Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels
{
	public interface IAnalysableDataAvailable
	{
		bool IsAnalysableDataAvailable { get; set; }
	}
}
