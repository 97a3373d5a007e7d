namespace Solrato.Platform20.Control.MethodRun.FlowSystem
{
    using System;
    using System.Globalization;
    using System.Text;

    /// <summary>
    /// Address of a detection spot in the flow system.
    /// </summary>
    public class DetectionSpot
    {
        /// <summary>
        /// Instrument channel (forwareded from IFC).
        /// </summary>
        public int Channel { get; }

        /// <summary>
        /// Instrument flow cell (0 means no flow cell in this address).
        /// </summary>
        public int FlowCell { get; }

        /// <summary>
        /// Spot name (can be empty if not specified).
        /// </summary>
        public string Spot { get; }

        /// <summary>
        /// Gets whether a channel has been specified by the user.
        /// </summary>
        public bool IsChannelAvailable => Channel > 0;

        /// <summary>
        /// Gets whether a flow cell has been specified by the user.
        /// </summary>
        public bool IsFlowCellAvailable => FlowCell > 0;

        /// <summary>
        /// Gets whether a spot has been specified by the user.
        /// </summary>
        public bool IsSpotAvailable => !string.IsNullOrWhiteSpace(Spot);

        /// <summary>
        /// Display name of the detection spot.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Initializes a new instance of <see cref="DetectionSpot"/> class.
        /// </summary>
        /// <param name="channel">Instrument channel</param>
        /// <param name="flowCell">Flow cell number</param>
        /// <param name="spot">Spot name</param>
        public DetectionSpot(int channel, int flowCell, string spot)
        {
            Channel = channel;
            FlowCell = flowCell;
            Spot = spot;

            var sb = new StringBuilder();
            // Zero or negative parts are left out of the name. For example, (1,2,"r") gives "Ch1
            // 2:r", (1,2,"") gives "Ch1 FC2", and (0,0,"") gives an empty name.
            if (IsChannelAvailable)
            {
                sb.AppendFormat(CultureInfo.InvariantCulture, "Ch{0}", channel);
            }
            if (IsSpotAvailable)
            {
                if (IsFlowCellAvailable)
                {
                    // When a spot is present, the flow cell is shown as a plain number prefix
                    // instead of as "FC".
                    sb.AppendFormat(CultureInfo.InvariantCulture, " {0}:", FlowCell);
                }
                sb.Append(Spot);
            }
            else if (IsFlowCellAvailable)
            {
                sb.AppendFormat(CultureInfo.InvariantCulture, " FC{0}", flowCell);
            }

            // Trim removes the leading space left when there is no channel.
            Name = sb.ToString().Trim();
        }
    }
}
