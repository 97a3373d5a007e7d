/*
 * Recurrence kinds: None is 0 and the default, then Every 1 and Distribute 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity
{
	public enum RecurrenceType
	{
		None,
		Every,
		Distribute
	}
}
