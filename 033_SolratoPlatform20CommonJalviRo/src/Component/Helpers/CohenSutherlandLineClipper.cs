using System.Runtime.CompilerServices;
using Solrato.Platform20.Common.JalviRo.Component.Helpers;
namespace Solrato.Platform20.Common.JalviRo.Component.Helpers;

/// <summary>
///     Implementation of Cohen-Sutherland clipping algorithm, improved version using local variables.
/// </summary>
internal class CohenSutherlandLineClipper
{
    // Region codes
    private const int Inside = 0;

    /// <summary>
    /// Region codes are bit flags so one horizontal and one vertical flag can be combined, e.g.
    /// Bottom | Left = 5.
    /// </summary>
    private const int Left = 1;
    private const int Right = 2;
    private const int Bottom = 4;
    private const int Top = 8;

    /// <summary>
    /// The clip window spans 0..width by 0..height; points exactly on an edge count as inside.
    /// </summary>
    private readonly double _height;
    private readonly double _width;

    internal CohenSutherlandLineClipper(double width, double height)
    {
        _width = width;
        _height = height;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private int QuadrantCode(double x, double y)
    {
        // The vertical test picks Bottom or Top and the horizontal code is always OR'ed in, so
        // corner regions carry two bits.
        if (y < 0)
        {
            return Bottom | HorizontalCode(x);
        }

        if (y > _height)
        {
            return Top | HorizontalCode(x);
        }

        return HorizontalCode(x);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private int HorizontalCode(double x)
    {
        if (x < 0)
        {
            return Left;
        }

        if (x > _width)
        {
            return Right;
        }

        return Inside;
    }

    /// <summary>
    /// Returns the clipped endpoints and whether any part of the segment lies in the window; when
    /// there is none the inputs come back unchanged.
    /// </summary>
    internal (LineClipper.ScreenPoint P0, LineClipper.ScreenPoint P1, bool hasIntersection) Clip(LineClipper.ScreenPoint p0,
                                                                                                LineClipper.ScreenPoint p1)
    {
        var p0X = p0.X;
        var p0Y = p0.Y;

        var p1X = p1.X;
        var p1Y = p1.Y;

        var p0Code = QuadrantCode(p0X, p0Y);
        var p1Code = QuadrantCode(p1X, p1Y);

        // Both endpoints inside: the segment is returned untouched with no arithmetic.
        if ((p0Code | p1Code) == 0)
        {
            return (p0, p1, true);
        }

        do
        {
            //If in same region then no line.
            if ((p0Code & p1Code) != 0)
            {
                //no line
                return (p0, p1, false);
            }

            // Every outCode reaching here is non-zero, so one branch below always assigns both
            // values.
            var newX = 0D;
            var newY = 0D;

            //Get the point that is outside
            var outCode = p0Code != 0 ? p0Code : p1Code;

            //Now find the intersection point; use formulas:
            //   slope = (y1 - y0) / (x1 - x0)
            //   x = x0 + (1 / slope) * (ym - y0), where ym is ymin or ymax
            //   y = y0 + slope * (xm - x0), where xm is xmin or xmax
            //No need to worry about divide-by-zero because, in each case, the
            //outcode bit being tested guarantees the denominator is non-zero
            if ((outCode & Top) != 0)
            {
                // point is above the clip window
                newX = p0X + ((p1X - p0X) * (_height - p0Y) / (p1Y - p0Y));
                // Snapping exactly to the edge makes the recomputed code drop this bit, which lets
                // the loop terminate.
                newY = _height;
            }
            else if ((outCode & Bottom) != 0)
            {
                // point is below the clip window
                newX = p0X + ((p1X - p0X) * (0 - p0Y) / (p1Y - p0Y));
                newY = 0;
            }
            else if ((outCode & Right) != 0)
            {
                // point is to the right of clip window
                newY = p0Y + ((p1Y - p0Y) * (_width - p0X) / (p1X - p0X));
                newX = _width;
            }
            else if ((outCode & Left) != 0)
            {
                // point is to the left of clip window
                newY = p0Y + ((p1Y - p0Y) * (0 - p0X) / (p1X - p0X));
                newX = 0;
            }

            //Now we move outside point to intersection point to clip
            //and get ready for next pass.
            if (outCode == p0Code)
            {
                // Only the endpoint whose code was used moves; the other endpoint is handled on a
                // later pass.
                p0X = newX;
                p0Y = newY;
                p0Code = QuadrantCode(p0X, p0Y);
            }
            else
            {
                p1X = newX;
                p1Y = newY;
                p1Code = QuadrantCode(p1X, p1Y);
            }
        } while ((p0Code | p1Code) != 0);

        //Return the line
        return (new(p0X, p0Y), new(p1X, p1Y), true);
    }
}
