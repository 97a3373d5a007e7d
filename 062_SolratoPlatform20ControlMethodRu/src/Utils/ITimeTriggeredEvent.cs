/*
 * An event with a trigger id and the float time at which it triggers.
 */
namespace Solrato.Platform20.Control.MethodRun.Utils {
    internal interface ITimeTriggeredEvent {
        int TriggerId { get; }

        float TrigTime { get; }
    }
}
