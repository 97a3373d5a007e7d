/*
 * Adds the names of the buffer, water and reagent and a temperature-change summary to the base
 * runtime and consumption numbers. Both constructors run CommonConstructor, so a new or converted
 * instance starts with the default names and an empty TemperatureChanges. The converting
 * constructor takes only the base numeric fields from its source. ToString extends the base text
 * with each metadata field that is not null.
 */
using System;
using System.Globalization;
using System.Text;

namespace Solrato.Platform20.Control.MethodRun.RuntimeAndBuffer
{
    /// <summary>
    /// The estimated times of a command, "returned" from the methods.
    /// </summary>
    public class EstimatesWithMetadata : Estimates
    {
        /// <summary>
        /// Name of the buffer used for calculating this estimation.
        /// </summary>
        public string BufferName { get; internal set; }

        /// <summary>
        /// Name of the water used for calculating this estimation.
        /// </summary>
        public string WaterName { get; internal set; }

        /// <summary>
        /// Name of the reagent used for calculating this estimation.
        /// </summary>
        public string ReagentName { get; internal set; }

        /// <summary>
        /// Starts as a zero summary (count 0, min 0, max 0) until it is assigned.
        /// </summary>
        public TemperatureChanges TemperatureChanges { get; internal set; }

        public static string DefaultBufferName { get { return "Buffer"; } }

        public static string DefaultWaterName { get { return "Water"; } }

        public static string DefaultReagentName { get { return "Reagent in position S1"; } }

        private void CommonConstructor()
        {
            BufferName = DefaultBufferName;
            WaterName = DefaultWaterName;
            ReagentName = DefaultReagentName;
            TemperatureChanges = new TemperatureChanges();
        }
        public EstimatesWithMetadata()
        {
            CommonConstructor();
        }

        public EstimatesWithMetadata(Estimates initiateFrom) : base(initiateFrom)
        {
            CommonConstructor();
        }

        /// <summary>
        /// MemberwiseClone is a shallow copy, so the clone shares the name strings and the
        /// TemperatureChanges instance. TemperatureChanges has only private setters, so that shared
        /// instance cannot be altered through either copy.
        /// </summary>
        public override object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// With the defaults, the text ends in ", BufferName=Buffer, WaterName=Water,
        /// ReagentName=Reagent in position S1, TemperatureChanges={Count=0, TemperatureMin=0,
        /// TemperatureMax=0}".
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder(base.ToString());

            if (BufferName != null)
            {
                builder.AppendFormat(CultureInfo.InvariantCulture, ", BufferName={0}", BufferName);
            }

            if (WaterName != null)
            {
                builder.AppendFormat(CultureInfo.InvariantCulture, ", WaterName={0}", WaterName);
            }

            if (ReagentName != null)
            {
                builder.AppendFormat(CultureInfo.InvariantCulture, ", ReagentName={0}", ReagentName);
            }

            if (TemperatureChanges != null)
            {
                // The doubled braces in the format string produce literal braces around the nested
                // summary.
                builder.AppendFormat(CultureInfo.InvariantCulture, ", TemperatureChanges={{{0}}}", TemperatureChanges.ToString());
            }

            return builder.ToString();
        }
    }
}
