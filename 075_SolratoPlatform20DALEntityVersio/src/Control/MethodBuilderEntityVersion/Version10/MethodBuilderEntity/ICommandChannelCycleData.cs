namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity
{
    /// <summary>
    /// Marker for the channel entries of a position row; the known types on the holders name the concrete classes.
    /// </summary>
    public interface ICommandChannelCycleData
    {
    }
}
