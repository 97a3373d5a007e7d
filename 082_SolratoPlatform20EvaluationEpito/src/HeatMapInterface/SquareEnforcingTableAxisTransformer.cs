/*
 * Converts between heat-map model coordinates and screen pixels for the visible range of two chart
 * axes, using one square cell size. The constructor truncates each axis minimum and rounds each
 * maximum up, so a partly visible cell at either edge counts, and clamps both to 0 through the
 * model maximum. It divides the screen size by the visible cell counts and keeps the smaller
 * quotient, capped at 125 pixels. ToScreen and ToModel then apply the same offset and scale in
 * opposite directions.
 */
using System;
using System.Windows;
using Solrato.Platform20.Common.JalviRo.Api;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.HeatMapInterface
{
  public class SquareEnforcingTableAxisTransformer
  {
    public SquareEnforcingTableAxisTransformer(IChartAxis horizontal, IChartAxis vertical, double screenWidth, double screenHeight, int horizontalModelMax, int verticalModelMax)
    {
      Horizontal = horizontal;
      Vertical = vertical;
      ScreenWidth = screenWidth;
      ScreenHeight = screenHeight;
      HorizontalModelMax = horizontalModelMax;
      VerticalModelMax = verticalModelMax;

      VerticalMin = GetMin(Vertical, VerticalModelMax);
      VerticalMax = GetMax(Vertical, VerticalModelMax);
      HorizontalMin = GetMin(Horizontal, HorizontalModelMax);
      HorizontalMax = GetMax(Horizontal, HorizontalModelMax);

      CellSize = GetCellSize();
      InverseCellSize = new Size(1 / (CellSize.Width + double.Epsilon), 1 / (CellSize.Height + double.Epsilon));
    }

    public IChartAxis Vertical { get; }
    public double ScreenWidth { get; }
    public double ScreenHeight { get; }
    public int HorizontalModelMax { get; }
    public int VerticalModelMax { get; }
    public IChartAxis Horizontal { get; }
    public Size CellSize { get; }
    public Size InverseCellSize { get; }

    public int VerticalMin { get; }
    public int VerticalMax { get; }
    public int HorizontalMin { get; }
    public int HorizontalMax { get; }
    
    private Size GetCellSize()
    {
      // Example: a visible range of 0 to 20 on a 400-pixel height gives 20 pixels per cell; an
      // empty range makes the quotient unbounded, so the 125 cap decides.
      double cellHeight = ScreenHeight / (VerticalMax - VerticalMin + double.Epsilon);
      double cellWidth = ScreenWidth / (HorizontalMax - HorizontalMin + double.Epsilon);
      // Taking the smaller size fits both axes with square cells: 20 tall against 600 / 40 = 15
      // wide gives 15-pixel cells, and a negative result becomes 0.
      double n = Math.Max(0, Math.Min(125, Math.Min(cellWidth, cellHeight)));
      return new Size(n, n);
    }

    public Point ToScreen(Point model)
    {
      Size cs = CellSize;
      return new Point((model.X - HorizontalMin) * cs.Width, (model.Y - VerticalMin) * cs.Height);
    }

    public Point ToModel(Point screen)
    {
      Size ics = InverseCellSize;
      // Example: screen point (30, 45) with 15-pixel cells and minima 2 and 0 maps back to model
      // point (4, 3).
      return new Point(screen.X * ics.Width + HorizontalMin, screen.Y * ics.Height + VerticalMin);
    }

    private static int GetMin(IChartAxis axis, int max)
    {
      return Clamp(0, (int) axis.CurrentMinMax.Min, max);
    }

    private static int GetMax(IChartAxis axis, int max)
    {
      return Clamp(0, (int) Math.Ceiling(axis.CurrentMinMax.Max), max);
    }
    
    private static int Clamp(int min, int value, int max)
    {
      return value < min ? min : (value > max ? max : value);
    }
  }
}
