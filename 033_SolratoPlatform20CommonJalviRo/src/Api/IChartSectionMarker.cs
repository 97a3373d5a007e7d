/*
 * Colored, tooltipped span from X1 to X2 in axis data units.
 */
using System.Windows.Media;

namespace Solrato.Platform20.Common.JalviRo.Api
{
  public interface IChartSectionMarker
  {
    Brush Color { get; }
    string Tooltip { get; }
    double X1 { get; }
    double X2 { get; }
  }
}
