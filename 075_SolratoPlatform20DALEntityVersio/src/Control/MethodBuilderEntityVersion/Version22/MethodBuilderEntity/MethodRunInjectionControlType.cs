/*
 * Control kinds None to BlankControl, 0 to 3, in the same order as ControlType.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity
{
	public enum MethodRunInjectionControlType
	{
		None,
		PositiveControl,
		NegativeControl,
		BlankControl
	}
}
