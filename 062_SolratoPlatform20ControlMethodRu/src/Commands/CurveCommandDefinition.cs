/*
 * Loads curve command definitions from INI sections: a name taken after the section's colon,
 * CurveName1… templates, x and y axis types, and a CurveType. After these, the general command
 * loading runs on the same section. These commands are reached through the CURVE proxy. Creating
 * one here only builds the InstrumentCurveCommand; the proxy assigns its curve index and then
 * fills the parameters.
 */
namespace Solrato.Platform20.Control.MethodRun.Commands
{
    #region using's

    using System.Collections.Generic;
    using System.Globalization;
    using Solrato.Platform20.Control.MethodRun.ArgumentDefinitions;
    using Solrato.Platform20.Control.MethodRun.InstrumentCommands;

    #endregion

    internal class CurveCommandDefinition : CommandDefinitionBase
    {
        /// <summary>
        /// Holds the CurveName1, CurveName2, … values in key order; loading requires at least one.
        /// </summary>
        private readonly List<string> _curveNameTemplates = new List<string>();

        #region PROPERTIES
        public List<string> CurveNameTemplates => _curveNameTemplates;
        public CurveAxisType XAxis { get; protected set; }
        public CurveAxisType YAxis { get; protected set; }
        public CurveType CurveType { get; protected set; }
        #endregion

        #region LOAD PROTOTYPE

        internal CurveCommandDefinition(string commandName) : base(commandName)
        {
            AllowedInCommandBlocks = CommandBlockTypes.AProg;
        }
        /// <summary>
        /// Signal and time flags are set before LoadCommandDefinition runs, so the alias checks
        /// allow %?S% and reject time variables.
        /// </summary>
        internal CurveCommandDefinition(IniSection iniSection) : base(iniSection.SectionName)
        {
            UseSignalFlag = true;
            UseTimeControl = false;

            LoadCurveCommandDefinition(iniSection);
        }

        /// <summary>
        /// Splits into at most two parts, so "Curve:Rmin" gives "Rmin", "A:B:C" gives "B:C", and a
        /// name without a colon is used whole.
        /// </summary>
        private void AssignName(string sectionName)
        {
            var parts = sectionName.Split(Common.ColonArray, 2);
            if (parts.Length == 2)
            {
                Name = parts[1];
            }
            else
            {
                Name = sectionName;
            }
        }
        /// <summary>
        /// Curve-specific keys are read first. The general loader runs last, so its unused-key
        /// sweep comes after them.
        /// </summary>
        internal void LoadCurveCommandDefinition(IniSection iniSection)
        {
            AssignName(iniSection.SectionName);

            AllowedInCommandBlocks = CommandBlockTypes.AProg;

            string keyName = "";
            var moreKeys = true;


            if (moreKeys)
            {
                // Stops at the first missing number. If CurveName1 is absent, the error names
                // "CurveName1", the first key tried.
                int counter = 1;
                while (moreKeys)
                {
                    keyName = "CurveName" + counter.ToString(NumberFormatInfo.InvariantInfo);
                    moreKeys = iniSection.TryGetKeyValue(keyName, out var keyValue);
                    if (moreKeys)
                    {
                        CurveNameTemplates.Add(keyValue);
                    }
                    counter++;
                }
                if (CurveNameTemplates.Count == 0)
                {
                    throw new IniFileException(iniSection.SectionName, keyName, "Missing required definition");
                }
            }

            keyName = "xAxis";
            if (!iniSection.TryGetKeyValue(keyName, out var ax_string))
            {
                throw new IniFileException(iniSection.SectionName, keyName, "Missing required definition");
            }

            // Axis values use the "type|unit" form shown in the error messages.
            if (!CurveAxisType.TryParse(ax_string, out var axis))
            {
                throw new IniFileException(iniSection.SectionName, keyName, "Invalid definition, expected format: \"type|unit\", ex: \"Time|s\"");
            }
            XAxis = axis;

            keyName = "yAxis";
            if (!iniSection.TryGetKeyValue(keyName, out ax_string))
            {
                throw new IniFileException(iniSection.SectionName, keyName, "Missing required definition");
            }

            if (!CurveAxisType.TryParse(ax_string, out axis))
            {
                throw new IniFileException(iniSection.SectionName, keyName, "Invalid definition, expected format: \"type|unit\", ex: \"Response|RU\"");
            }
            YAxis = axis;

            keyName = "CurveType";
            if (!iniSection.TryGetKeyValue(keyName, out var curveTypeStr))
            {
                throw new IniFileException(iniSection.SectionName, keyName, "Missing required definition. Expecting a strictly defined integer value where:1=Sensorgram,2=Temperature,18=Generic (used for all undefined curves), 21=Rmin,22=Dip,23=Response difference,24=Sensorgram other, etc...");
            }

            // Enum.TryParse accepts names or numbers, ignoring case. IsDefined then rejects
            // numbers that match no member, such as "999".
            if (!(System.Enum.TryParse(curveTypeStr, true, out CurveType curveType) && System.Enum.IsDefined(typeof(CurveType), curveType)))
            {
                throw new IniFileException(iniSection.SectionName, keyName, "Invalid curve type. Expecting a strictly defined integer value where:1=Sensorgram,2=Temperature,18=Generic (used for all undefined curves), 21=Rmin,22=Dip,23=Response difference,24=Sensorgram other, etc...");
            }
            CurveType = curveType;

            LoadCommandDefinition(iniSection);
        }

        #endregion
        #region PARSE COMMAND

        /// <summary>
        /// No parameters are parsed here; CurveCommandProxy calls TryParseAndFillCommandParam after
        /// setting the curve index.
        /// </summary>
        internal override bool TryParseAndCreateCommand(StringParser parser, PrerunContext context, out InstrumentCommand command, ref MdlErrorMessage errorMessage)
        {
            command = new InstrumentCurveCommand(Name, parser.Line, this);

            return true;
        }

        #endregion
    }

}
