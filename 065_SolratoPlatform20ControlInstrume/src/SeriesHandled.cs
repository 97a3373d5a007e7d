/*
 * Two-valued switch telling whether series are handled or ignored.
 */
namespace Solrato.Platform20.Control.Instruments.Series1.Positioning
{
  public enum SeriesHandled { Handle, Ignore }
}
