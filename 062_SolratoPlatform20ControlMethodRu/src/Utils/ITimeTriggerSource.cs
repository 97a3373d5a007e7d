/*
 * Exposes a trigger id and the current trigger time as a float.
 */
namespace Solrato.Platform20.Control.MethodRun.Utils {
    internal interface ITimeTriggerSource {
        int TriggerId { get; }

        float CurrentTrigTime { get; }
    }
}
