namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Algorithms
{
    /// <summary>
    /// A straight piece of an outline between two grid points.
    /// </summary>
    public struct LineSegment
    {
        public LineSegment(DiscretePoint start, DiscretePoint end)
        {
            Start = start;
            End = end;
        }

        public DiscretePoint Start { get; }
        public DiscretePoint End { get; }
    }
}
