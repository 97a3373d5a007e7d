/*
 * Validates and rewrites rack position arguments. A value is first tried as a reagent station
 * position. Otherwise, when the rack manager uses a hotel, the value must carry a tray prefix such
 * as T2 that selects a one-based tray; without a hotel, the whole value is the rack position on
 * tray index 0. The tray index, vial presence and needle safety are then checked against the
 * PrerunContext, and because NeedsToBeCompiled is set, CompileValue strips the tray prefix again
 * at run time.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text.RegularExpressions;

using Solrato.Platform20.Control.MethodRun.InternalExceptions;

namespace Solrato.Platform20.Control.MethodRun.ArgumentDefinitions
{
    internal class PosArgumentDefinition : ArgumentDefinitionBase
    {
        /// <summary>
        /// Splits e.g. "T12A1" into tray "12" and rack "A1". The rack part must start with a
        /// non-digit, so the digit run is taken whole and "T1" alone does not match.
        /// </summary>
        private static readonly Regex PositionParserRegex = new Regex
            (
                @"\A[PpTt](?<trayPosition>[0-9]+)(?<rackPosition>[^\d].*)\Z"
                , RegexOptions.Compiled | RegexOptions.Singleline
            );

        public override bool NeedsToBeCompiled => true;

        /// <summary>
        /// Accepts P or T in either case. A digit run beyond int range makes int.Parse throw
        /// OverflowException instead of returning false.
        /// </summary>
        public static bool TryParseTrayPosition(string positionName, out int trayPosition, out string rackPosition)
        {
            Match match = PositionParserRegex.Match(positionName);
            if (!match.Success)
            {
                trayPosition = -1;
                rackPosition = null;
                return false;
            }

            trayPosition = int.Parse(match.Groups["trayPosition"].Value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
            rackPosition = match.Groups["rackPosition"].Value;
            return true;
        }

        public PosArgumentDefinition(StringParser parser) : base(ArgumentTypeIds.Pos)
        {
            if (!parser.IsEndReached())
            {
                throw new IniFileSyntaxException("Too many parameter definition fields, expected syntax: POS");
            }
        }

        internal PosArgumentDefinition() : base(ArgumentTypeIds.Pos)
        {
        }

        internal PosArgumentDefinition(ArgumentTypeIds subType) : base(subType)
        {
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public static bool VerifyPositionName(string positionName, bool checkAllNeedles, PrerunContext context, ref string errorMessage)
        {
            // Reagent station names skip tray parsing entirely. Only the needle safety test
            // applies to them, and only when checkAllNeedles is set.
            if (context.RackManager.IsReagentStationPosition(positionName, true))
            {
                if (checkAllNeedles && !context.RackManager.IsReagentStationNeedlePositionSafe(positionName, true))
                {
                    errorMessage = "Rack position " + positionName + " is prohibited, needles positioned outside vials/wells.";
                    return false;
                }
                return true;
            }

            int trayIndex;

            string rackPosition;
            if (context.RackManager.UseHotel)
            {
                if (!PosArgumentDefinition.TryParseTrayPosition(positionName, out int tray, out rackPosition))
                {
                    errorMessage = "Invalid rack position. The position must start with a tray specification ('T#'), followed by a rack position ";

                    return false;
                }
                if (tray < 1 || tray > context.RackManager.GetNumberOfTrays())
                {
                    errorMessage = "Invalid tray number. Valid range: 1 - " + context.RackManager.GetNumberOfTrays().ToString(NumberFormatInfo.InvariantInfo);

                    return false;
                }
                // Trays are one-based in names and zero-based in the rack manager, so "T2A1" gives
                // tray index 1.
                trayIndex = tray - 1;
            }
            else
            {
                rackPosition = positionName;
                trayIndex = 0;
            }

            // A false result from the context is reported as mixing trays within one cycle; this
            // runs before the vial check.
            if (!context.IsTrayIndexValid(trayIndex))
            {
                errorMessage = "Different trays are not allowed within the same cycle.";
                return false;
            }

            if (!context.RackManager.IsVialPresent(trayIndex, rackPosition, true))
            {
                errorMessage = "Invalid rack position.";

                return false;
            }

            if (checkAllNeedles && !context.RackManager.IsNeedlePositionSafe(trayIndex, rackPosition, true))
            {
                errorMessage = "Rack position prohibited, needles positioned outside vials/wells.";

                return false;
            }
            return true;
        }

        internal override bool IsSyntaxOk(string valueString, PrerunContext context, ref string errorMessage)
        {
            // Needle safety is always checked for argument values.
            return PosArgumentDefinition.VerifyPositionName(valueString, true, context, ref errorMessage);
        }

        public override string CompileValue(RunContext context, string value)
        {
            if (!context.RackManager.UseHotel)
            {
                return value;
            }

            // Under a hotel, "T2A1" compiles to "A1". Values without a tray prefix, such as
            // reagent station names, pass through unchanged.
            Match match = PositionParserRegex.Match(value);
            return match.Success ? match.Groups["rackPosition"].Value : value;
        }

        public override string ToString()
        {
            return "POS";
        }
    }
}
