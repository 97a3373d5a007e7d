/*
 * Lists recurrence modes. None is 0, so an uninitialized field reads as None.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version13.MethodBuilderEntity
{
    public enum RecurrenceType
    {
        None,
        Every,
        Distribute 
    }
}
