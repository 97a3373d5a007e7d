/*
 * Control kinds None to BlankControl, 0 to 3, in the same order as MethodRunInjectionControlType.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_0.Models
{
	public enum ControlType
	{
		None,
		PositiveControl,
		NegativeControl,
		BlankControl
	}
}
