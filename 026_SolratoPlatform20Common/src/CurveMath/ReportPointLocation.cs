namespace Solrato.Platform20.Common.CurveMath
{
    /// <summary>
    /// Groups the three points that make up one located report point: the one to the left, the
    /// center one and the one to the right.
    /// </summary>
    public class ReportPointLocation
    {
        public XyPoint LeftPoint { get; private set; }
        public XyPoint CenterPoint { get; private set; }
        public XyPoint RightPoint { get; private set; }

        public ReportPointLocation(XyPoint leftPoint, XyPoint centerPoint, XyPoint rightPoint)
        {
            LeftPoint = leftPoint;
            CenterPoint = centerPoint;
            RightPoint = rightPoint;
        }
    }
}
