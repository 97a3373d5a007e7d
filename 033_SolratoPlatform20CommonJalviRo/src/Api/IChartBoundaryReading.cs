/*
 * Read-only text reading with its font size, brush and position.
 */
namespace Solrato.Platform20.Common.JalviRo.Api
{
  using System.Windows.Media;

  public interface IChartBoundaryReading
  {
    string Text { get; }
    double FontSize { get; }
    Brush Color { get; }
    double Position { get; }
  }
}
