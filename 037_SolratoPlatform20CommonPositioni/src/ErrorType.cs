/*
 * Lists the error kinds positioning can report. NoError is value 0, the default, and UnknownError
 * is kept last.
 */
namespace Solrato.Platform20.Common.Positioning {
    public enum ErrorType {
        NoError,
        MixError,
        TooLargeVolume,
        OutOfPositions,
        MixDidNotFit,
        LockCannotPool,
        LockTooLittleVolume,
        MixNotSupportedInPlate,
        TooLargeMixVolume,
        CannotSplitCycles,
        NoLargeEnoughPositions,
        UnableToPlaceUnlockedRowInLockedCycle,
        CycleNotPlaceable,
        RowNotPlaceable,
        PoolingNotPossible,
        CycleWithDifferentTrays,
        TransferVolumeSimulationFailedGeneric,

        UnknownError
    }
}
