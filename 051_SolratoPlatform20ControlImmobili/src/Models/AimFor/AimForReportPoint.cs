/*
 * Gives a report point an immutable form for the aim-for logic, built either from a stored
 * ReportPoint or from raw values.
 */
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.Immobilization.Models.AimFor
{
    public class AimForReportPoint
    {
        public string Name { get; }

        public double Time { get; }

        public double AbsoluteResponse { get; }

        public double Slope { get; }

        public AimForReportPoint(ReportPoint reportPoint)
        {
            this.Name = reportPoint.Name;
            this.Time = reportPoint.Time;
            // A missing response or slope becomes double.NaN rather than null. NaN compares
            // unequal to everything, itself included, so callers must test it with double.IsNaN.
            this.AbsoluteResponse = reportPoint.AbsoluteResponse ?? double.NaN;
            this.Slope = reportPoint.Slope ?? double.NaN;
        }

        public AimForReportPoint(string name, double time, double absoluteResponse, double slope)
        {
            this.Name = name;
            this.Time = time;
            this.AbsoluteResponse = absoluteResponse;
            this.Slope = slope;
        }
    }
}
