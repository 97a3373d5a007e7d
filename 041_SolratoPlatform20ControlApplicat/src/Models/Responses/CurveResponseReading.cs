namespace Solrato.Platform20.Control.ApplicationManagement.Models.Responses
{
    /// <summary>
    /// One readout of a curve: the response at the response time relative to the response at the
    /// alignment time. Saved readouts keep no response time (NaN).
    /// </summary>
    public class CurveResponseReading
    {
        public CurveResponseReading(string curveName, string name, double alignmentTime, double responseTime, double relativeResponse)
        {
            CurveName = curveName;
            Name = name;
            AlignmentTime = alignmentTime;
            ResponseTime = responseTime;
            RelativeResponse = relativeResponse;
        }

        public string CurveName { get; }
        public string Name { get; }
        public double AlignmentTime { get; }
        public double ResponseTime { get; }
        public double RelativeResponse { get; }
    }
}
