/*
 * Lists the recurrence modes: None is 0, Every is 1 and Distribute is 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity
{
    public enum RecurrenceType
    {
        None,
        Every,
        Distribute
    }
}
