/*
 * Plate usage by needle count, eight or one, and by side (both, left only or right only), or None.
 */
namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionList.ViewModels
{
    public enum PlateUsage
    {
        EightNeedleBoth,
        EightNeedleLeftOnly,
        EightNeedleRightOnly,
        OneNeedleBoth,
        OneNeedleLeftOnly,
        OneNeedleRightOnly,
        None
    }
}
