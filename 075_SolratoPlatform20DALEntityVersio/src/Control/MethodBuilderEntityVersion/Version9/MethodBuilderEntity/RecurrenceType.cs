/*
 * Recurrence options: None 0, Every 1, Distribute 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity
{
    public enum RecurrenceType
    {
        None, Every, Distribute
    }
}
