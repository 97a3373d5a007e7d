/*
 * Event args for a report point added to a curve during a method run. They carry the curve, the
 * report point and its ReportPointLocation, all fixed at construction.
 */
namespace Solrato.Platform20.Control.Interfaces.EventArgsMethodRun
{
    using System;
    using Common.CurveMath;
    using DAL.Entity.Models;

    public class MethodReportPointAddedEventArgs : EventArgs
    {
        public MethodReportPointAddedEventArgs(Curve curve, ReportPoint reportPoint, ReportPointLocation location)
        {
            Curve = curve;
            ReportPoint = reportPoint;
            Location = location;
        }
        
        public Curve Curve { get; private set; }
        public ReportPoint ReportPoint { get; private set; }
        public ReportPointLocation Location { get; private set; }
    }
}
