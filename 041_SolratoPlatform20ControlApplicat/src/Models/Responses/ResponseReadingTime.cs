namespace Solrato.Platform20.Control.ApplicationManagement.Models.Responses
{
    /// <summary>
    /// Where a readout is taken: the alignment ruler time and the response ruler time.
    /// </summary>
    public class ResponseReadingTime
    {
        public ResponseReadingTime(double alignmentTime, double responseTime)
        {
            AlignmentTime = alignmentTime;
            ResponseTime = responseTime;
        }

        public double AlignmentTime { get; }
        public double ResponseTime { get; }
    }
}
