/*
 * Chart-side form of one dip. It copies the diode row, normalization flag, an optional spot and
 * the integer X/Y values from the entity, and keeps a back reference to its owning detector read
 * model. The curve color comes from CurveColorProvider based on the spot, and the tooltip combines
 * dip, detector read and spot details.
 */
using System.Collections.Generic;
using System.Text;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Control.ApplicationManagement.Models.Sensorgram;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.ApplicationManagement.Models.Dip
{
    public class DipCurveModel 
    {
        public int DiodeRow { get; set; }
        public SpotModel Spot { get; set; }
        public bool IsNormalized { get; set; }
        public IReadOnlyList<int> XValues { get; set; }
        public IReadOnlyList<int> YValues { get; set; }
        public DipDetectorReadModel DetectorRead { get; set; }

        public DipCurveModel(global::Solrato.Platform20.DAL.Entity.Models.Dip dip, DipDetectorReadModel detectorRead)
        {
            DiodeRow = dip.DiodeRow;
            IsNormalized = dip.Normalized;
            // Spot is null when the entity has none, and the export header and the tooltip then
            // leave out the spot details.
            Spot = dip.Spot == null ? null : new SpotModel(dip.Spot);
            // Values are copied into new lists, so the model does not share arrays with the
            // entity.
            XValues = new List<int>(dip.XValuesInteger);
            YValues = new List<int>(dip.YValuesInteger);
            DetectorRead = detectorRead;
        }

        /// <summary>
        /// Leaves every property at its default, but CreateTooltip reads DetectorRead, so that
        /// property must be set before a tooltip is built.
        /// </summary>
        public DipCurveModel() : base()
        {
        }
        
        /// <summary>
        /// The color is recomputed on every access.
        /// </summary>
        public ChartColor ChartColor => CurveColorProvider.GetCurveColor(Spot);

        /// <summary>
        /// Tabs line up the labels, and the creation timestamp is shown in local time. Spot lines
        /// are added only when Spot is set.
        /// </summary>
        public string CreateTooltip(System.IFormatProvider formatProvider)
        {
            var sb = new StringBuilder();
            sb.Append("Normalized:\t\t\t");
            sb.AppendLine(IsNormalized ? "Yes" : "No");
            sb.AppendFormat(formatProvider, "Diode row:\t\t\t{0}", DiodeRow);
            sb.AppendLine();
            sb.AppendFormat(formatProvider, "Detector read name:\t\t{0}", DetectorRead.Name);
            sb.AppendLine();
            sb.AppendFormat(formatProvider, "Detector created timestamp:\t\t{0}", DetectorRead.CreateDate.LocalDateTime);
            sb.AppendLine();
            sb.AppendFormat(formatProvider, "Cycle:\t\t\t\t{0}", DetectorRead.Cycle);
            sb.AppendLine();
            sb.AppendFormat(formatProvider, "Cycle time:\t\t\t{0}", DetectorRead.CycleTime);
            sb.AppendLine();
            sb.AppendFormat(formatProvider, "Run location:\t\t\t{0}", DetectorRead.CreateRunLocationDisplayName());
            sb.AppendLine();
            if (Spot != null)
            {
                sb.AppendFormat(formatProvider, "Spot name:\t\t\t{0}", Spot.Name);
                sb.AppendLine();
                sb.AppendFormat(formatProvider, "Spot number:\t\t\t{0}", Spot.SpotNumber);
                sb.AppendLine();
                sb.AppendFormat(formatProvider, "Flow channel:\t\t\t{0}", Spot.FlowChannel);
                sb.AppendLine();
                sb.AppendFormat(formatProvider, "Flow cell:\t\t\t\t{0}", Spot.FlowCell);
                sb.AppendLine();
            }
            return sb.ToString();
        }
    }
}
