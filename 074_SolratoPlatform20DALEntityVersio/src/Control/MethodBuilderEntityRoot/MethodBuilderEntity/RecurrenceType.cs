/*
 * Recurrence options; None is 0, so it is the default value.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity
{
    public enum RecurrenceType
    {
        None,
        Every,
        Distribute
    }
}
