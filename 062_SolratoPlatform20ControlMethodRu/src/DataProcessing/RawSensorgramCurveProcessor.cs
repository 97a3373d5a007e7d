namespace Solrato.Platform20.Control.MethodRun.DataProcessing
{
    using System;
    using System.Globalization;
    using System.Text.RegularExpressions;
    using Solrato.Platform20.Control.MethodRun.Commands;
    using Solrato.Platform20.Control.MethodRun.EventArgs;

    /// <summary>
    /// The curve processor for a true raw sensorgram curve
    /// </summary>
    /// <seealso cref="Solrato.Platform20.Control.MethodRun.DataProcessing.CurveProcessor" />
    internal class RawSensorgramCurveProcessor : CurveProcessor
    {
        /// <summary>
        /// The print back tag regex
        /// </summary>
        private static readonly Regex PrintBackTagRegex = new Regex(";[Pp][^;]+", RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);

        /// <summary>
        /// Creates the begin packet data for a raw sensorgram curve from the begin packet data of the source curve.
        /// </summary>
        /// <param name="beginPacketData">The print back that method normally uses</param>
        /// <param name="settings">The raw sensorgram settings.</param>
        /// <param name="isEventAligned">Whether the curve holds event aligned data.</param>
        /// <returns>The replaced print back string</returns>
        public static string CreateBeginPacketDataFromSourceCurve(string beginPacketData, RawSensorgramSettings settings, bool isEventAligned)
        {
            string tag = isEventAligned ?
                "Aligned" :
                "Raw";

            // For example, with index 3 and aligned data this produces
            // ";TAligned;PC3,RawSensorgram".
            string replacement = string.Format(
                NumberFormatInfo.InvariantInfo,
                ";T{0};PC{1},{2}",
                tag,
                settings.CurveCommandIndex,
                "RawSensorgram");

            return PrintBackTagRegex.Replace(beginPacketData, replacement);
        }

        private bool _useEventAlignedData;


        /// <summary>
        /// Initializes a new instance of the <see cref="RawSensorgramCurveProcessor"/> class.
        /// </summary>
        /// <param name="curveId">Id of the curve.</param>
        /// <param name="runManager">The method run manager.</param>
        /// <param name="cycleProcessor">The cycle processor.</param>
        public RawSensorgramCurveProcessor(int curveId, MethodRunManager runManager, ICycleProcessor cycleProcessor)
            : base(curveId, runManager, cycleProcessor)
        {
        }


        /// <summary>
        /// This subscribes to the source curve's raw data. Each call adds another handler, and
        /// nothing shown unsubscribes.
        /// </summary>
        public void InstallRawDataInterceptor(CurveProcessor sourceCurve, bool useEventAlignedData)
        {
            _useEventAlignedData = useEventAlignedData;
            sourceCurve.RawDataAdded += OnSourceCurveRawDataAdded;
        }

        private void OnSourceCurveRawDataAdded(object sender, InternalRawDataAddedEventArgs e)
        {
            // The source raises both raw and event-aligned data. Only the kind chosen at install
            // time is copied into this curve.
            if (e.IsEventAligned != _useEventAlignedData)
            {
                return;
            }

            AddDataToCurveAndInformClient(e.XValues, e.YValues, e.DipWarningsValues);
        }
    }
}
