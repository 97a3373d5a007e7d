/*
 * Finds the outline polygons of a set of unit grid squares. Each added square toggles its four
 * unit edges, so edges shared by two squares cancel out. GetSegments merges runs of remaining
 * edges into straight segments. GetAllShapes chains those segments end to end into closed point
 * loops, one per outline.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Algorithms
{
    /// <summary>
    /// Table for storing edges that are on the outline.
    /// </summary>
    internal class OutlineArray
    {
        /// <summary>
        /// Number of grid points per row, which is one more than the requested width.
        /// </summary>
        private readonly int _width;
        private readonly int _height;
        /// <summary>
        /// Two layers of width*height bits: layer 0 holds the unit edge from (x, y) rightwards and
        /// layer 1 the unit edge from (x, y) upwards.
        /// </summary>
        private readonly BitArray _segments;
        /// <summary>
        /// Bounding box of every edge ever set; clearing a bit never shrinks it. With no squares,
        /// min stays above max, so GetSegments returns nothing.
        /// </summary>
        private int _xmin = int.MaxValue, _xmax = int.MinValue, _ymin = int.MaxValue, _ymax = int.MinValue;

        public OutlineArray(int x, int y)
        {
            _segments = new BitArray((x + 1) * (y + 1) * 2);
            _width = x + 1;
            _height = y + 1;
        }

        private bool this[int x, int y, int dir]
        {
            get => _segments[(dir * _height + y) * _width + x];
            set
            {
                if(value)
                {
                    _xmin = Math.Min(_xmin, x);
                    _ymin = Math.Min(_ymin, y);
                    _xmax = Math.Max(_xmax, x);
                    _ymax = Math.Max(_ymax, y);
                }
                _segments[(dir * _height + y) * _width + x] = value;
            }
        }

        /// <summary>
        /// Square (x, y) owns the horizontal edges at y and y+1 and the vertical edges at x and
        /// x+1; two side-by-side squares both toggle their shared vertical edge back to 0.
        /// </summary>
        public void AddSquare(int x, int y)
        {
            Flip(x, y, 0);
            Flip(x, y, 1);
            Flip(x, y + 1, 0);
            Flip(x + 1, y, 1);
        }

        // This assures that internal edges are marked 0 and external edges are 1
        private void Flip(int x, int y, int d) => this[x, y, d] = !this[x, y, d];

        /// <summary>
        /// Horizontal runs are merged first, then vertical ones. A run of set bits at x = 2 and 3
        /// becomes the segment (2, y) to (4, y), ending at the first clear position.
        /// </summary>
        public IEnumerable<LineSegment> GetSegments()
        {
            var result = new List<LineSegment>();
            for(var y = _ymin; y <= _ymax; ++y)
                for (var x = _xmin; x <= _xmax; ++x)
                {
                    if(this[x, y, 0])
                    {
                        var start = new DiscretePoint(x, y);
                        while (x < _xmax && this[x, y, 0])
                        {
                            ++x;
                        }

                        var end = new DiscretePoint(x, y);
                        result.Add(new LineSegment(start, end));
                    }
                }
            for (var x = _xmin; x <= _xmax; ++x)
                for (var y = _ymin; y <= _ymax; ++y)
                {
                    if (this[x, y, 1])
                    {
                        var start = new DiscretePoint(x, y);
                        while (y < _ymax && this[x, y, 1]) ++y;
                        var end = new DiscretePoint(x, y);
                        result.Add(new LineSegment(start, end));
                    }
                }

            return result;
        }

        /// <summary>
        /// Each loop starts from the first remaining segment and follows matching endpoints until
        /// it returns to the starting point. A shape lists each segment's start point once, without
        /// repeating the first point at the end.
        /// </summary>
        public GroupingCollection<DiscretePoint> GetAllShapes()
        {
            var segments = new LinkedList<LineSegment>(GetSegments());
            var result = new List<List<DiscretePoint>>();
            while(segments.Any())
            {
                var current = segments.First.Value;
                segments.RemoveFirst();
                var shape = new List<DiscretePoint>{ current.Start };
                do
                {
                    current = GetNextSegment(current, segments);
                    shape.Add(current.Start);
                } while (current.End != shape[0]);
                result.Add(shape);
            }

            return new GroupingCollection<DiscretePoint>(result);
        }

        /// <summary>
        /// Takes the first remaining segment sharing current.End, flipping its direction if it only
        /// matches by its end. It throws if no segment continues the chain, so the segments must
        /// form closed loops.
        /// </summary>
        private static LineSegment GetNextSegment(LineSegment current, LinkedList<LineSegment> segments)
        {
            for (var node = segments.First; node != null; node = node.Next)
            {
                var segment = node.Value;
                if (segment.Start == current.End)
                {
                    segments.Remove(node);
                    return segment;
                }
                if(segment.End == current.End)
                {
                    segments.Remove(node);
                    return new LineSegment(segment.End, segment.Start);
                }
            }

            throw new InvalidOperationException("You should never reach here. Ever.");
        }
    }
}
