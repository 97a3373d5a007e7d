using System.Collections.Generic;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.ApplicationManagement.Models.Sensorgram
{
    /// <summary>
    /// Collects the data of one curve while it is measured: values, dip warning points, injections
    /// and report points, and the bounds of the data added since the last autoscale read them.
    /// </summary>
    public class OnlineCurveDataBuilder
    {
        private bool _isPreviousValueDipWarning;

        public List<double> XValues { get; } = new List<double>();
        public List<double> YValues { get; } = new List<double>();

        /// <summary>
        /// Null until dip values arrive (not in dip mode). Points flagged as dip warnings, with a
        /// NaN point after each run of them so the chart breaks the line, as
        /// CurveModel.CreateDipWarningCurveValues does for stored curves.
        /// </summary>
        public List<double> DipWarningXValues { get; private set; }
        public List<double> DipWarningYValues { get; private set; }

        public List<InjectData> InjectDataValues { get; } = new List<InjectData>();
        public List<ReportPoint> ReportPoints { get; } = new List<ReportPoint>();

        public bool InjectionsUpdated { get; set; }
        public bool ReportPointsUpdated { get; set; }

        public CurveDataBounds IncrementalDataBounds { get; set; } = CurveDataBounds.NoBounds;

        public bool IsValid => YValues.Count > 0;

        public double YOffset => YValues.Count > 0 ? YValues[0] : 0.0;

        public void AppendData(IReadOnlyList<float> xValues, IReadOnlyList<double> yValues, IReadOnlyList<int> dipValues)
        {
            var count = System.Math.Min(xValues.Count, yValues.Count);
            var bounds = IncrementalDataBounds;
            for (var i = 0; i < count; i++)
            {
                double x = xValues[i];
                var y = yValues[i];
                XValues.Add(x);
                YValues.Add(y);
                bounds = bounds.Union(new CurveDataBounds(x, y, x, y));

                if (dipValues == null || i >= dipValues.Count)
                {
                    continue;
                }
                if (DipWarningYValues == null)
                {
                    DipWarningXValues = new List<double>();
                    DipWarningYValues = new List<double>();
                }
                if (dipValues[i] != 0)
                {
                    DipWarningXValues.Add(x);
                    DipWarningYValues.Add(y);
                    _isPreviousValueDipWarning = true;
                }
                else if (_isPreviousValueDipWarning)
                {
                    _isPreviousValueDipWarning = false;
                    DipWarningXValues.Add(x);
                    DipWarningYValues.Add(double.NaN);
                }
            }
            IncrementalDataBounds = bounds;
        }

        /// <summary>
        /// An inject already held (same object) is updated in place, so only new ones are added.
        /// </summary>
        public void AddInjectData(InjectData injectData)
        {
            if (!InjectDataValues.Contains(injectData))
            {
                InjectDataValues.Add(injectData);
            }
            InjectionsUpdated = true;
        }

        public void AddReportPoint(ReportPoint reportPoint)
        {
            ReportPoints.Add(reportPoint);
            ReportPointsUpdated = true;
        }
    }
}
