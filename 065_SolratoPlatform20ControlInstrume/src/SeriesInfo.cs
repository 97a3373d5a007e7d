/*
 * Immutable pair of series id and solution count; NoSeries, with id -1 and zero solutions, marks
 * rows without a series.
 */
namespace Solrato.Platform20.Control.Instruments.Series1.Positioning
{
    public readonly struct SeriesInfo
    {
        public static SeriesInfo NoSeries => new SeriesInfo(-1, 0);

        public SeriesInfo(int id, int numberOfRows)
        {
            Id = id;
            NumberOfSolutions = numberOfRows;
        }

        public int Id { get; }

        public int NumberOfSolutions { get; }
    }
}
