/*
 * Three cycle generation modes with fixed numeric values, carried in EpitopeBinningParameters.
 */
namespace Solrato.Platform20.Control.EpitopeBinning {
    public enum CycleGenerationType {
        Optimize = 0,
        VaryPrimaryByChannel = 1,
        VaryPrimaryByCycle = 2
    }
}
