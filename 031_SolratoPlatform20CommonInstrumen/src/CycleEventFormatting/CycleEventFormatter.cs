/*
 * Turns a cycle event into display text by reading it once into a CycleEventParameters object and
 * switching on its event id. Most ids map straight to a resource string, which is either returned
 * as is or used as a format template filled from one or more of the parsed values. Ids whose text
 * depends on which values are present go to a private helper that chooses among several templates.
 * The three inject helpers all finish in AddInjectIdSuffix, which may append an injection-type
 * suffix. Ids the switch does not list get a raw fallback text built from the event itself. The
 * class holds no state, so calls do not affect each other.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Solrato.Platform20.Common.Instrument.Properties;
using Solrato.Platform20.Control.Comp;

namespace Solrato.Platform20.Common.Instrument.CycleEventFormatting
{
    /// <summary>
    /// Static and stateless; every public result comes from Format, and the private helpers are
    /// reached only through its switch.
    /// </summary>
    public static class CycleEventFormatter
    {
        /// <summary>
        /// Gets the text of a cycle event.
        /// </summary>
        /// <param name="cycleEvent">The cycle event to convert to a localized, human readable text string.</param>
        /// <param name="isServiceMode">A flag indicating whether to format the text in service mode.</param>
        /// <returns>A text string to display to the user.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public static string Format(ICycleEventReadOnly cycleEvent, bool isServiceMode)
        {
            // The event is parsed once here and every case below reads only from this object; only
            // the default case goes back to the raw event.
            var parameters = new CycleEventParameters(cycleEvent);

            // Every case returns directly, so nothing falls through; ids stacked on one label
            // share the same text.
            switch (parameters.EventId)
            {
                // Templates are filled with the current UI culture, so numbers and dates in the
                // text follow the user's regional settings.
                case CycleEventId.EV_TIMESTAMP:
                    return string.Format(CultureInfo.CurrentCulture, Resources.EV_TIMESTAMP, parameters.Timestamp);
                case CycleEventId.EV_DM_MULTI:
                    // Ids with no variable content return their resource string unchanged, with no
                    // formatting call.
                    return Resources.EV_DM_MULTI;
                case CycleEventId.EV_DM_SINGLE:
                    return Resources.EV_DM_SINGLE;
                case CycleEventId.EV_TEMPERATURE:
                    return string.Format(CultureInfo.CurrentCulture, Resources.EV_TEMPERATURE, parameters.Temperature);
                case CycleEventId.EV_SETTEMP:
                    return string.Format(CultureInfo.CurrentCulture, Resources.EV_SETTEMP, parameters.Temperature);
                case CycleEventId.EV_TEMP_OFF:
                    return Resources.EV_TEMP_OFF;
                case CycleEventId.EV_TEMP_STABLE:
                    return Resources.EV_TEMP_STABLE;
                case CycleEventId.EV_TEMP_UNSTABLE:
                    return Resources.EV_TEMP_UNSTABLE;
                case CycleEventId.EV_DATACOLLECTION:
                    // Data collection has a text and a no-text form, so the choice is made in
                    // FormatDataCollection.
                    return FormatDataCollection(parameters);
                case CycleEventId.EV_DATAREDUCTION:
                    return string.Format(CultureInfo.CurrentCulture, Resources.EV_DATAREDUCTION, parameters.Text);
                case CycleEventId.EV_DATAQUALITY:
                    // This is the only case that uses isServiceMode; the flag has no effect on any
                    // other event id.
                    return FormatDataQuality(parameters, isServiceMode);
                case CycleEventId.EV_EXITCODE:
                    return FormatExitCode(parameters);
                case CycleEventId.EV_ERROR:
                    return string.Format(CultureInfo.CurrentCulture, Resources.EV_ERROR, parameters.Text);
                case CycleEventId.EV_ABORTED:
                    return Resources.EV_ABORTED;
                case CycleEventId.EV_TERMINATED:
                    return Resources.EV_TERMINATED;
                case CycleEventId.EV_CONNECTIONLOST:
                    return Resources.EV_CONNECTIONLOST;
                case CycleEventId.EV_FLOWPATH:
                    // Flow path text depends on whether several flow cells are reported, so the
                    // template is chosen in FormatFlowPath.
                    return FormatFlowPath(parameters);
                case CycleEventId.EV_FLOW:
                    return string.Format(CultureInfo.CurrentCulture, Resources.EV_FLOW, parameters.FlowRate);
                case CycleEventId.EV_START:
                    return string.Format(CultureInfo.CurrentCulture, Resources.EV_START, parameters.Text);
                case CycleEventId.EV_READY:
                    return string.Format(CultureInfo.CurrentCulture, Resources.EV_READY, parameters.Text);
                case CycleEventId.EV_FLOWFILL_START:
                    return Resources.EV_FLOWFILL_START;
                case CycleEventId.EV_FLOWFILL_READY:
                    return Resources.EV_FLOWFILL_READY;
                case CycleEventId.EV_INJECT_START:
                    // The three inject cases go through helpers that choose a template from the
                    // available positions or volumes and then may append an inject-id suffix.
                    return FormatInjectStart(parameters);
                case CycleEventId.EV_INJECT_READY:
                    return FormatInjectReady(parameters);
                case CycleEventId.EV_INJECT_STOP:
                    return FormatInjectStop(parameters);
                case CycleEventId.EV_FRACTION_READY:
                    // Unlike the other cases, the position is formatted with the invariant
                    // culture, so the output does not vary with the user's culture.
                    return string.Format(CultureInfo.InvariantCulture, Resources.EV_FRACTION_READY, parameters.Position1);
                case CycleEventId.EV_DISSOC_READY:
                    return Resources.EV_DISSOC_READY;
                // The standard and IAE transfer starts share one template, which takes the volume
                // followed by the two positions.
                case CycleEventId.EV_TRANSFER_START:
                case CycleEventId.EV_IAE_TRANSFER_START:
                    return string.Format(CultureInfo.CurrentCulture, Resources.EV_TRANSFER_START, parameters.Volume, parameters.Position1, parameters.Position2);
                case CycleEventId.EV_TRANSFER_READY:
                case CycleEventId.EV_IAE_TRANSFER_READY:
                    return Resources.EV_TRANSFER_READY;
                case CycleEventId.EV_MIX_START:
                    return string.Format(CultureInfo.CurrentCulture, Resources.EV_MIX_START, parameters.Volume, parameters.Position1);
                case CycleEventId.EV_MIX_READY:
                    return Resources.EV_MIX_READY;
                case CycleEventId.EV_DILUTE_START:
                    // Dilute start takes four values: the percentage and three positions, in that
                    // order.
                    return string.Format(CultureInfo.CurrentCulture, Resources.EV_DILUTE_START, parameters.Percent, parameters.Position1, parameters.Position2, parameters.Position3);
                case CycleEventId.EV_DILUTE_READY:
                    return Resources.EV_DILUTE_READY;
                case CycleEventId.EV_LOADLOOP_START:
                    return string.Format(CultureInfo.CurrentCulture, Resources.EV_LOADLOOP_START, parameters.Volume, parameters.Position1);
                case CycleEventId.EV_LOADLOOP_READY:
                    return Resources.EV_LOADLOOP_READY;
                case CycleEventId.EV_ACC_VOLUME:
                    return string.Format(CultureInfo.CurrentCulture, Resources.EV_ACC_VOLUME, parameters.Volume);
                case CycleEventId.EV_COMPRESSOR_START:
                    return Resources.EV_COMPRESSOR_START;
                case CycleEventId.EV_COMPRESSOR_READY:
                    return Resources.EV_COMPRESSOR_READY;
                case CycleEventId.EV_WASHN_START:
                    return Resources.EV_WASHN_START;
                case CycleEventId.EV_WASHN_READY:
                    return Resources.EV_WASHN_READY;
                case CycleEventId.EV_WASHR_START:
                    return string.Format(CultureInfo.CurrentCulture, Resources.EV_WASHR_START, parameters.Position1);
                case CycleEventId.EV_WASHR_READY:
                    return Resources.EV_WASHR_READY;
                case CycleEventId.EV_INFO:
                    // Info events show the event's own text directly, with no resource template
                    // around it.
                    return parameters.Text;
                case CycleEventId.EV_WASHI_START:
                    return Resources.EV_WASHI_START;
                case CycleEventId.EV_WASHI_READY:
                    return Resources.EV_WASHI_READY;
                case CycleEventId.EV_RECOVER_START:
                    return string.Format(CultureInfo.CurrentCulture, Resources.EV_RECOVER_START, parameters.Volume, parameters.Position1);
                case CycleEventId.EV_RECOVER_READY:
                    return Resources.EV_RECOVER_READY;
                case CycleEventId.EV_WASH_START:
                    return string.Format(CultureInfo.CurrentCulture, Resources.EV_WASH_START, parameters.Text);
                case CycleEventId.EV_WASH_READY:
                    return Resources.EV_WASH_READY;
                case CycleEventId.EV_RACK1:
                    return string.Format(CultureInfo.CurrentCulture, Resources.EV_RACK1, parameters.Text, parameters.Text2);
                case CycleEventId.EV_RACK2:
                    return string.Format(CultureInfo.CurrentCulture, Resources.EV_RACK2, parameters.Text, parameters.Text2);
                case CycleEventId.EV_EXTINJ_START:
                    return Resources.EV_EXTINJ_START;
                case CycleEventId.EV_EXTINJ_STOP:
                    // Here the raw TimeInSeconds value goes into the template, while the hotel
                    // door and tray swap cases below pass it through FormatTimeInSeconds first.
                    return string.Format(CultureInfo.CurrentCulture, Resources.EV_EXTINJ_STOP, parameters.TimeInSeconds);
                case CycleEventId.EV_EXTINJ_READY:
                    return string.Format(CultureInfo.CurrentCulture, Resources.EV_EXTINJ_READY, parameters.TimeInSeconds);
                case CycleEventId.EV_IM_EXTERNAL:
                    return Resources.EV_IM_EXTERNAL;
                case CycleEventId.EV_PRESSURE:
                    // Pressure text depends on whether a quality value is present and on its sign,
                    // so it is chosen in FormatPressure.
                    return FormatPressure(parameters);
                case CycleEventId.EV_DETECTION:
                    return string.Format(CultureInfo.CurrentCulture, Resources.EV_DETECTION, parameters.Text);
                case CycleEventId.EV_RACKR:
                    return string.Format(CultureInfo.CurrentCulture, Resources.EV_RACKR, parameters.Text);
                case CycleEventId.EV_BIFODIL_START:
                    return string.Format(CultureInfo.CurrentCulture, Resources.EV_BIFODIL_START, parameters.Position1, parameters.Position2, parameters.Position3);
                case CycleEventId.EV_BIFODIL_READY:
                    return Resources.EV_BIFODIL_READY;
                case CycleEventId.EV_QDILMIX_START:
                    return string.Format(CultureInfo.CurrentCulture, Resources.EV_QDILMIX_START, parameters.Position1, parameters.Position2, parameters.Position3);
                case CycleEventId.EV_QDILMIX_READY:
                    return Resources.EV_QDILMIX_READY;
                case CycleEventId.EV_DETECTIONSPOT:
                    // Prefers the spot value when it is available and otherwise shows the event
                    // text in the same template.
                    return string.Format(CultureInfo.CurrentCulture, Resources.EV_DETECTIONSPOT, parameters.IsSpotAvailable ? parameters.Spot : parameters.Text);
                case CycleEventId.EV_PREDIP:
                    // A Position1 of exactly "S3" is shown as the literal word "Water". The ==
                    // comparison is ordinal and case-sensitive, so "s3" is shown unchanged. Any
                    // other position is shown as given.
                    return string.Format(CultureInfo.CurrentCulture, Resources.EV_PREDIP, parameters.Position1 == "S3" ? "Water" : parameters.Position1);
                case CycleEventId.EV_BB_WASH_START:
                    return Resources.EV_BB_WASH_START;
                case CycleEventId.EV_BB_WASH_READY:
                    return Resources.EV_BB_WASH_READY;
                case CycleEventId.EV_WASHPOS_START:
                case CycleEventId.EV_IAE_WASHPOS_START:
                    return string.Format(CultureInfo.CurrentCulture, Resources.EV_WASHPOS_START, parameters.Position1);
                case CycleEventId.EV_WASHPOS_READY:
                case CycleEventId.EV_IAE_WASHPOS_READY:
                    return Resources.EV_WASHPOS_READY;
                case CycleEventId.EV_DEBUG:
                    return string.Format(CultureInfo.CurrentCulture, Resources.EV_DEBUG, parameters.Text);
                case CycleEventId.EV_POSTDIP:
                    return string.Format(CultureInfo.CurrentCulture, Resources.EV_POSTDIP, parameters.Position1);
                case CycleEventId.EV_INJID:
                    return string.Format(CultureInfo.CurrentCulture, Resources.EV_INJID, parameters.InjectId);
                case CycleEventId.EV_RACKTEMP:
                    return string.Format(CultureInfo.CurrentCulture, Resources.EV_RACKTEMP, parameters.Temperature);
                case CycleEventId.EV_STATUSMSG:
                    return string.Format(CultureInfo.CurrentCulture, Resources.EV_STATUSMSG, parameters.Text);
                case CycleEventId.EV_DEGASSER_ON:
                    return Resources.EV_DEGASSER_ON;
                case CycleEventId.EV_DEGASSER_OFF:
                    return Resources.EV_DEGASSER_OFF;
                case CycleEventId.EV_DEGASSER_ERROR:
                    return Resources.EV_DEGASSER_ERROR;
                case CycleEventId.EV_VACUUM_UNIT_ON:
                    return Resources.EV_VACUUM_UNIT_ON;
                case CycleEventId.EV_VACUUM_UNIT_OFF:
                    return Resources.EV_VACUUM_UNIT_OFF;
                case CycleEventId.EV_VACUUM_UNIT_ERROR:
                    return Resources.EV_VACUUM_UNIT_ERROR;
                case CycleEventId.EV_USE_BUFFER:
                    // Buffer text depends on whether a buffer id and a text are both present, so
                    // the choice is made in FormatUseBuffer.
                    return FormatUseBuffer(parameters);
                case CycleEventId.EV_RACKTEMP_ACTUAL:
                    return string.Format(CultureInfo.CurrentCulture, Resources.EV_RACKTEMP_ACTUAL, parameters.Temperature);
                case CycleEventId.EV_IFTHEN:
                    return FormatIfThen(parameters);
                case CycleEventId.EV_AIMFOR_PRECONC_TOOLOW:
                    return Resources.EV_AIMFOR_PRECONC_TOOLOW;
                case CycleEventId.EV_AIMFOR_PRECONC_TOOHIGH:
                    return Resources.EV_AIMFOR_PRECONC_TOOHIGH;
                case CycleEventId.EV_AIMFOR_PRECONC_VALID:
                    return string.Format(CultureInfo.CurrentCulture, Resources.EV_AIMFOR_PRECONC_VALID, parameters.Volume);
                case CycleEventId.EV_AIMFOR_REACHED:
                    return Resources.EV_AIMFOR_REACHED;
                case CycleEventId.EV_AIMFOR_OUTOFLIGAND:
                    return Resources.EV_AIMFOR_OUTOFLIGAND;
                case CycleEventId.EV_AIMFOR_MAXNOPULSES:
                    return Resources.EV_AIMFOR_MAXNOPULSES;
                case CycleEventId.EV_AIMFOR_RESPONSEDECREASE:
                    return Resources.EV_AIMFOR_RESPONSEDECREASE;
                case CycleEventId.EV_AIMFOR_VOLUMETOOLOW:
                    return Resources.EV_AIMFOR_VOLUMETOOLOW;
                case CycleEventId.EV_WARNING:
                    // Shows the exit code when the event carries one; otherwise the event text
                    // fills the same warning template.
                    return string.Format(CultureInfo.CurrentCulture, Resources.EV_WARNING, parameters.IsExitCodeAvailable ? parameters.ExitCode : parameters.Text);
                case CycleEventId.EV_INCUBATION_START:
                    return Resources.EV_INCUBATION_START;
                case CycleEventId.EV_INCUBATION_READY:
                    return Resources.EV_INCUBATION_READY;
                case CycleEventId.EV_SEQ_INJ_START:
                    return Resources.EV_SEQ_INJ_START;
                case CycleEventId.EV_SEQ_INJ_READY:
                    return Resources.EV_SEQ_INJ_READY;
                // These three ids reuse the EV_VACUUM_UNIT_* resources, so they produce exactly
                // the same text as the EV_VACUUM_UNIT_ON, _OFF and _ERROR cases above.
                case CycleEventId.EV_VACUUMUNIT_ON:
                    return Resources.EV_VACUUM_UNIT_ON;
                case CycleEventId.EV_VACUUMUNIT_OFF:
                    return Resources.EV_VACUUM_UNIT_OFF;
                case CycleEventId.EV_VACUUMUNIT_ERROR:
                    return Resources.EV_VACUUM_UNIT_ERROR;
                case CycleEventId.EV_TEMP_SOL_START:
                    return Resources.EV_TEMP_SOL_START;
                case CycleEventId.EV_TRAY_POSITION:
                    // Tray position text depends on FormatHint and the hotel position, so it is
                    // chosen in FormatTrayPosition.
                    return FormatTrayPosition(parameters);
                case CycleEventId.EV_INJ_DISCONTINUE:
                    return Resources.EV_INJ_DISCONTINUE;
                case CycleEventId.EV_HOTELDOOR_OPEN:
                    return Resources.EV_HOTELDOOR_OPEN;
                case CycleEventId.EV_HOTELDOOR_CLOSE:
                    return Resources.EV_HOTELDOOR_CLOSE;
                case CycleEventId.EV_HOTELDOOR_WASOPEN:
                    // The duration goes through CycleEventParameters.FormatTimeInSeconds before
                    // substitution, so the template gets a preformatted string, not the raw
                    // seconds.
                    return string.Format(CultureInfo.CurrentCulture, Resources.EV_HOTELDOOR_WASOPEN, CycleEventParameters.FormatTimeInSeconds(parameters.TimeInSeconds));
                case CycleEventId.EV_TRAYSWAP_PAUSE:
                    return string.Format(CultureInfo.CurrentCulture, Resources.EV_TRAYSWAP_PAUSE, CycleEventParameters.FormatTimeInSeconds(parameters.TimeInSeconds));
                case CycleEventId.EV_WASHPOS_BUFFER_START:
                    return Resources.EV_WASHPOS_BUFFER_START;
                case CycleEventId.EV_WASHPOS_BUFFER_READY:
                    return Resources.EV_WASHPOS_BUFFER_READY;
                case CycleEventId.EV_INJECT_PAUSE:
                    return string.Format(CultureInfo.CurrentCulture, Resources.EV_INJECT_PAUSE, parameters.Volume);
                case CycleEventId.EV_INJECT_RESUME:
                    return string.Format(CultureInfo.CurrentCulture, Resources.EV_INJECT_RESUME, parameters.Position1);
                case CycleEventId.EV_COMMAND_NAME:
                    // Command name text falls back to an "off" message when no usable text is
                    // present; see FormatCommandName.
                    return FormatCommandName(parameters);
                case CycleEventId.EV_INJ_AUTODISCONTINUE:
                    return Resources.EV_INJ_AUTODISCONTINUE;
                case CycleEventId.EV_TRAY_UNLOADED:
                    return Resources.EV_TRAY_UNLOADED;
                case CycleEventId.EV_DISSOC_STOP:
                    return Resources.EV_DISSOC_STOP;
                case CycleEventId.EV_CYCLE_STARTED:
                    return Resources.EV_CYCLE_STARTED;
                case CycleEventId.EV_AMBIENT_TEMP:
                    return string.Format(CultureInfo.CurrentCulture, Resources.EV_AMBIENT_TEMP, parameters.Temperature);
                case CycleEventId.EV_INTERACTIVE_RUN_AUTO_STOP:
                    return Resources.EV_INTERACTIVE_RUN_AUTO_STOP;
                case CycleEventId.EV_IAE_INCUBATION_START:
                    return string.Format(CultureInfo.CurrentCulture, Resources.EV_IAE_INCUBATION_START, parameters.Position1);
                case CycleEventId.EV_IAE_INCUBATION_READY:
                    return Resources.EV_IAE_INCUBATION_READY;
                case CycleEventId.EV_IAE_DEPOSITION_START:
                    return string.Format(CultureInfo.CurrentCulture, Resources.EV_IAE_DEPOSITION_START, parameters.Position1);
                case CycleEventId.EV_IAE_DEPOSITION_READY:
                    return Resources.EV_IAE_DEPOSISTION_READY;
                default:
                    // Fallback for ids not listed above. It reads the raw event, not the parsed
                    // parameters. An id that formats as 500, with parameters that format as "x",
                    // yields "EV_#500 x".
                    return string.Format(CultureInfo.CurrentCulture, "EV_#{0} {1}", cycleEvent.EventId, cycleEvent.EventParameters);
            }
        }

        /// <summary>
        /// Named upper and lower texts apply only when FormatHint is 2 or less and HotelPosition is
        /// 1 or 2. In all other cases the number goes into the generic template. For example,
        /// FormatHint 3 with position 1, or FormatHint 0 with position 5, both give the numbered
        /// text.
        /// </summary>
        private static string FormatTrayPosition(CycleEventParameters p)
        {
            if (p.FormatHint <= 2)
            {
                // Positions other than 1 and 2 leave this switch without returning and reach the
                // generic template below.
                switch (p.HotelPosition)
                {
                    case 1:
                        return Resources.EV_TRAY_POSITION_Upper;
                    case 2:
                        return Resources.EV_TRAY_POSITION_Lower;
                }
            }

            return string.Format(CultureInfo.CurrentCulture, Resources.EV_TRAY_POSITION, p.HotelPosition);
        }

        /// <summary>
        /// Both branches show the same event text; BooleanValue only selects between the true and
        /// false templates.
        /// </summary>
        private static string FormatIfThen(CycleEventParameters p)
        {
            if (p.BooleanValue)
            {
                return string.Format(CultureInfo.CurrentCulture, Resources.EV_IFTHEN_True, p.Text);
            }

            return string.Format(CultureInfo.CurrentCulture, Resources.EV_IFTHEN_False, p.Text);
        }

        /// <summary>
        /// The checks run in a fixed order. A missing quality gives the not-available text before
        /// Quality is read. After that, 0 means ok, any negative value (for example -3) means low,
        /// and any positive value means high.
        /// </summary>
        private static string FormatPressure(CycleEventParameters p)
        {
            if (!p.IsQualityAvailable)
            {
                return Resources.EV_PRESSURE_Na;
            }

            if (p.Quality == 0)
            {
                return Resources.EV_PRESSURE_Ok;
            }

            if (p.Quality < 0)
            {
                return Resources.EV_PRESSURE_Low;
            }

            return Resources.EV_PRESSURE_High;
        }

        /// <summary>
        /// Stop text always carries the volume and then gets the optional inject-id suffix.
        /// </summary>
        private static string FormatInjectStop(CycleEventParameters p)
        {
            string text = string.Format(CultureInfo.CurrentCulture, Resources.EV_INJECT_STOP, p.Volume);
            text = AddInjectIdSuffix(text, p);
            return text;
        }

        private static string FormatInjectReady(CycleEventParameters p)
        {
            string text;
            // A TotalVolume equal to the localized not-available text is treated as having no
            // total, which selects the single-volume template. Any other value selects the
            // after-pause template, which shows both the volume and the total. string.Equals here
            // is an ordinal comparison.
            if (p.TotalVolume.Equals(Resources.CycleEventParameters_NA))
            {
                text = string.Format(CultureInfo.CurrentCulture, Resources.EV_INJECT_READY, p.Volume);
            }
            else
            {
                text = string.Format(CultureInfo.CurrentCulture, Resources.EV_INJECT_READY_AFTER_PAUSE, p.Volume, p.TotalVolume);
            }

            text = AddInjectIdSuffix(text, p);
            return text;
        }

        /// <summary>
        /// The branches are checked in priority order. Without Position1 the no-position text is
        /// used, even if other values exist. If Position2 is present, the two-position template
        /// wins and any flow cell is ignored. A flow cell is used only when Position1 is present
        /// and Position2 is not. Otherwise the one-position template is used. The inject-id suffix
        /// is appended in every case.
        /// </summary>
        private static string FormatInjectStart(CycleEventParameters p)
        {
            string text;
            if (!p.IsPosition1Available)
            {
                text = Resources.EV_INJECT_START_WithNoPosition;
            }
            else if (p.IsPosition2Available)
            {
                text = string.Format(CultureInfo.CurrentCulture, Resources.EV_INJECT_START_WithTwoPositions, p.Position1, p.Position2);
            }
            else if (p.IsFlowCellAvailable)
            {
                text = string.Format(CultureInfo.CurrentCulture, Resources.EV_INJECT_START_WithFlowCellAndPosition, p.FlowCell, p.Position1);
            }
            else
            {
                text = string.Format(CultureInfo.CurrentCulture, Resources.EV_INJECT_START_WithOnePosition, p.Position1);
            }

            text = AddInjectIdSuffix(text, p);
            return text;
        }

        /// <summary>
        /// Appends the injection-type text whenever an inject id is present. This path receives no
        /// service-mode flag, so the suffix does not depend on isServiceMode. Plain concatenation
        /// adds no separator, so any spacing must come from the suffix template.
        /// </summary>
        private static string AddInjectIdSuffix(string formattedText, CycleEventParameters p)
        {
            if (p.IsInjectIdAvailable)
            {
                // The inject id is turned into its display text by InjectionTypeFormatter before
                // it is placed in the suffix template.
                string injectType = InjectionTypeFormatter.Format(p.InjectId);         
                formattedText = formattedText + string.Format(CultureInfo.CurrentCulture, Resources.EV_INJECT_xxx_ServiceModeInjectIdSuffix, injectType);
            }

            return formattedText;
        }

        /// <summary>
        /// Both templates receive the same FlowCell value; whether several flow cells are reported
        /// only decides which wording is used.
        /// </summary>
        private static string FormatFlowPath(CycleEventParameters p)
        {
            if (p.IsMultipleFlowCellsAvailable)
            {
                return string.Format(CultureInfo.CurrentCulture, Resources.EV_FLOWPATH_WithMultipleFlowCells, p.FlowCell);
            }

            return string.Format(CultureInfo.CurrentCulture, Resources.EV_FLOWPATH_WithSingleFlowCell, p.FlowCell);
        }

        /// <summary>
        /// When the event carries text, it is shown after the exit code; otherwise only the exit
        /// code is formatted.
        /// </summary>
        private static string FormatExitCode(CycleEventParameters p)
        {
            if (p.IsTextAvailable)
            {
                return string.Format(CultureInfo.CurrentCulture, Resources.EV_EXITCODE_WithText, p.ExitCode, p.Text);
            }

            return string.Format(CultureInfo.CurrentCulture, Resources.EV_EXITCODE, p.ExitCode);
        }

        /// <summary>
        /// A quality of exactly 0 counts as good. Any other value, positive or negative, takes the
        /// bad-quality path. In both paths a flow cell, when available, is shown in preference to
        /// the event text.
        /// </summary>
        private static string FormatDataQuality(CycleEventParameters p, bool isServiceMode)
        {
            // Good-quality results return early, so the service-mode extension is never added to
            // them.
            if (p.Quality == 0)
            {
                if (p.IsFlowCellAvailable)
                {
                    return string.Format(CultureInfo.CurrentCulture, Resources.EV_DATAQUALITY_WithQ0AndFlowCell, p.FlowCell);
                }

                return string.Format(CultureInfo.CurrentCulture, Resources.EV_DATAQUALITY_WithQ0AndText, p.Text);
            }

            string text;
            if (p.IsFlowCellAvailable)
            {
                text = string.Format(CultureInfo.CurrentCulture, Resources.EV_DATAQUALITY_WithBadQualityAndFlowCell, p.FlowCell);
            }
            else
            {
                text = string.Format(CultureInfo.CurrentCulture, Resources.EV_DATAQUALITY_WithBadQualityAndText, p.Text);
            }

            // Outside service mode the bad-quality text is returned as is. In service mode that
            // text and the numeric quality are both passed into the extension template. For
            // example, Quality 2 with a flow cell gives the flow-cell text wrapped together with
            // 2.
            if (!isServiceMode)
            {
                return text;
            }

            return string.Format(CultureInfo.CurrentCulture, Resources.EV_DATAQUALITY_ServiceExtension, text, p.Quality);
        }

        /// <summary>
        /// The frequency is always shown; the event text is added only when it is available, using
        /// the with-text template.
        /// </summary>
        private static string FormatDataCollection(CycleEventParameters p)
        {
            if (p.IsTextAvailable)
            {
                return string.Format(CultureInfo.CurrentCulture, Resources.EV_DATACOLLECTION_WithText, p.Text, p.Frequency);
            }

            return string.Format(CultureInfo.CurrentCulture, Resources.EV_DATACOLLECTION, p.Frequency);
        }

        /// <summary>
        /// The two-value template needs both a non-blank buffer id and available text. Otherwise a
        /// single value is shown, with the text preferred over the buffer id.
        /// </summary>
        private static string FormatUseBuffer(CycleEventParameters p)
        {
            if (!string.IsNullOrWhiteSpace(p.BufferId) && p.IsTextAvailable)
            {
                return string.Format(CultureInfo.CurrentCulture, Resources.EV_USE_BUFFER, p.BufferId, p.Text);
            }

            // For example, buffer id "  " with text available shows the text alone. Buffer id "B1"
            // with no text shows "B1". A blank buffer id with no text is still passed through as
            // it is.
            string text = p.IsTextAvailable ? p.Text : p.BufferId;
            return string.Format(CultureInfo.CurrentCulture, Resources.EV_USE_BUFFER_OnlyPositionOrName, text);
        }

        /// <summary>
        /// A name is shown only if text is available and not blank. Text that is available but
        /// empty or only spaces falls through to the "off" message.
        /// </summary>
        private static string FormatCommandName(CycleEventParameters p)
        {
            if (p.IsTextAvailable && !string.IsNullOrWhiteSpace(p.Text))
            {
                return string.Format(CultureInfo.CurrentCulture, Resources.EV_COMMAND_NAME, p.Text);
            }

            return Resources.EV_COMMAND_NAME_off;
        }
    }
}
