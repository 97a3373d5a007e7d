/*
 * Declares a mapping from a float flow rate to a double volume offset.
 */
namespace Solrato.Platform20.Control.MethodRun.FlowSystem {
    internal interface IFlowCellVolumeOffset {
        double GetVolumeOffset(float flowRate);
    }
}
