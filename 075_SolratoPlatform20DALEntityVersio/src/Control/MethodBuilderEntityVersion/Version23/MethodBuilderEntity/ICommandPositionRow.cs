namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity
{
    /// <summary>
    /// Marker for the position rows of a command; the known types on the holders name the concrete classes.
    /// </summary>
    public interface ICommandPositionRow
    {
    }
}
