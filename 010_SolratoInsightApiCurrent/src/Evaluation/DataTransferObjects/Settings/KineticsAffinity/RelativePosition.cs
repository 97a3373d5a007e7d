/*
 * Position before or after an injection's start, end or dissociation end, plus MinPosition and
 * MaxPosition.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.KineticsAffinity
{
	public enum RelativePosition
	{
		AfterStart,
		BeforeStart,
		AfterEnd,
		BeforeEnd,
		AfterDissociationEnd,
		BeforeDissociationEnd,
		MinPosition,
		MaxPosition
	}
}
