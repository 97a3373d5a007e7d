/*
 * Each test drives one data structure directly. The min and max tracker is built from a point list
 * and then updated point by point. The two thread-safe collections are read through open
 * enumerators while another call adds an entry, which shows where a writer waits and where it does
 * not.
 */
using System.Threading.Tasks;
using System.Windows;
using Mimera.GALSATIX.Chart;
using Mimera.GALSATIX.Chart.Data;
using Xunit;

namespace Solrato.Tests.Chart
{
    /// <summary>
    /// The chart's data side that runs without WPF: the range a curve gives its axes, and the
    /// thread-safe point list the measure pass reads while points are added.
    /// </summary>
    public class ChartDataTests
    {
        [Fact]
        public void CurveRange_SkipsNaNPoints()
        {
            // The NaN point is skipped, so X spans 1 to 3 and Y spans -1 to 5.
            var points = new ThreadSafeListCollection<Point> { new Point(1, 5), new Point(double.NaN, 9), new Point(3, -1) };

            var range = new XYMinMaxValues(points);

            Assert.Equal(1, range.MinimumXValue);
            Assert.Equal(3, range.MaximumXValue);
            Assert.Equal(-1, range.MinimumYValue);
            Assert.Equal(5, range.MaximumYValue);
            // UpdateWithNewPoint returns false for a point with a NaN coordinate. It returns true
            // when the point widens the range, as X = 7 does.
            Assert.False(range.UpdateWithNewPoint(new Point(0, double.NaN)));
            Assert.True(range.UpdateWithNewPoint(new Point(7, 0)));
            Assert.Equal(7, range.MaximumXValue);
            // A null list and an empty list give equal ranges.
            Assert.Equal(new XYMinMaxValues(null), new XYMinMaxValues(new ThreadSafeListCollection<Point>()));
        }

        [Fact]
        public void PointList_WriterWaitsUntilEnumerationEnds()
        {
            var points = new ThreadSafeListCollection<Point> { new Point(1, 1) };
            // While this enumerator is open, Add on another thread waits. Disposing the enumerator
            // lets Add finish.
            var enumerator = points.GetEnumerator();
            Assert.True(enumerator.MoveNext());

            var writer = Task.Factory.StartNew(() => points.Add(new Point(2, 2)), TaskCreationOptions.LongRunning);
            Assert.False(writer.Wait(200));

            enumerator.Dispose();
            Assert.True(writer.Wait(5000));
            Assert.Equal(2, points.Count);
        }

        [Fact]
        public void AxisDictionary_KeysAndValuesCanBeReadWhileEntriesAreAdded()
        {
            var axes = new ThreadSafeDictionary<string, int> { { "Time", 1 }, { "Response", 2 } };

            // Unlike the point list, Add does not wait here. The open enumerators still yield only
            // the two entries that existed when they started.
            using (var keys = axes.Keys.GetEnumerator())
            using (var values = axes.Values.GetEnumerator())
            {
                Assert.True(keys.MoveNext());
                Assert.True(values.MoveNext());
                axes.Add("Concentration", 3);

                Assert.True(keys.MoveNext());
                Assert.True(values.MoveNext());
                Assert.False(keys.MoveNext());
                Assert.False(values.MoveNext());
            }

            Assert.Equal(3, axes.Keys.Count);
        }
    }
}
