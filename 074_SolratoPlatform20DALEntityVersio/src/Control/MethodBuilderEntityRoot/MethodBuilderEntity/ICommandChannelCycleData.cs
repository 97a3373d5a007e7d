using Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity.Positions;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity
{
    /// <summary>
    /// Channel data of one command in a position row: plain, mapped or single-cycle-kinetics.
    /// </summary>
    public interface ICommandChannelCycleData
    {
        bool IsChannelUsed { get; set; }

        BaseCommand Command { get; set; }

        InjectPosition SolutionPosition { get; set; }
    }
}
