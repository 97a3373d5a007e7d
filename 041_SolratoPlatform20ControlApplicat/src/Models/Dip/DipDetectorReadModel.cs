/*
 * Chart model of one detector read. It copies the read's name, date, run location and cycle data,
 * and wraps each of its dips in a DipCurveModel that points back to it. It also builds the display
 * texts for tooltips and filter items; DipChartFilterModel matches reads by that description text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.ApplicationManagement.Models.Dip
{
    public class DipDetectorReadModel
    {
        public string Name { get; set; }
        public DateTimeOffset CreateDate { get; set; }
        public RunLocation RunLocation { get; set; }
        public int Cycle { get; set; }
        public float CycleTime { get; set; }

        public IReadOnlyList<DipCurveModel> Dips { get; set; }

        public DipDetectorReadModel(DetectorRead detectorRead)
        {
            if (detectorRead == null)
            {
                throw new ArgumentNullException("detectorRead");
            }
            Name = detectorRead.Name;
            CreateDate = detectorRead.CreateDate;
            RunLocation = detectorRead.RunLocation;
            Cycle = detectorRead.Cycle;
            CycleTime = detectorRead.CycleTime;

            var list = new List<DipCurveModel>();
            // Dips are wrapped in their source order; the entity's Dips collection is enumerated
            // without a null check.
            foreach (var d in detectorRead.Dips)
            {
                list.Add(new DipCurveModel(d, this));
            }
            Dips = list;
        }
        /// <summary>
        /// With this constructor Dips stays null and CreateDate is set to the current time.
        /// </summary>
        public DipDetectorReadModel()
        {
            CreateDate = DateTimeOffset.Now;
        }

        /// <summary>
        /// Run location descriptions for tooltips and titles
        /// </summary>
        public static string ConvertRunLocationToDisplayName(RunLocation runLocation)
        {
            // Any other value, including numbers outside the enum, shows "Not defined".
            switch (runLocation)
            {
                case RunLocation.StartOfRun:
                    return "Start of run";
                case RunLocation.DuringCycle:
                    return "During cycle";
                case RunLocation.AfterCycle:
                    return "After cycle";
                default:
                    return "Not defined";
            }
        }

        public string CreateRunLocationDisplayName()
        {
            return ConvertRunLocationToDisplayName(RunLocation);
        }

        /// <summary>
        /// Cycle and cycle time are added only for DuringCycle; for example, "Read A 3, Cycle time
        /// 12.5" followed by a line break and the formatted date. The text depends on
        /// formatProvider, which matters because the filter compares these strings.
        /// </summary>
        public string CreateDetectorReadDescription(IFormatProvider formatProvider)
        {
            var sb = new StringBuilder(Name);
            if (RunLocation == RunLocation.DuringCycle)
            {
                sb.AppendFormat(formatProvider, " {0}, Cycle time {1}", Cycle, CycleTime);
            }
            sb.AppendLine();
            sb.Append(Formatter.FormatDate(CreateDate, formatProvider));
            return sb.ToString();
        }
    }
}
