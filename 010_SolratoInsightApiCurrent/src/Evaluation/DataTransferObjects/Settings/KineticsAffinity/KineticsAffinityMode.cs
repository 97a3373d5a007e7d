/*
 * Analysis scope: kinetics, affinity, or both.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.KineticsAffinity
{
    public enum KineticsAffinityMode
	{
		Kinetics,
		Affinity,
		Both,
	}
}
