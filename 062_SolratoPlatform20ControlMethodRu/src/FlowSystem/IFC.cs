namespace Solrato.Platform20.Control.MethodRun.FlowSystem
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Solrato.InstrumentCommunication;
    using Solrato.Platform20.Common.Logging;
    using Solrato.Platform20.Control.MethodRun.Instrument;

    /// <summary>
    /// Defines a flow system configuration as stored in an IFC file.
    /// </summary>
    public class Ifc
    {
        /// <summary>
        /// Stores the IFC type, this is a unique identifier of IFC type chosen by the method author.
        /// Typical values may be something like 4CH and SA.
        /// </summary>
        public string IfcType { get; internal set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public string Description { get; internal set; }

        /// <summary>
        /// Gets or sets the manufacturer code.
        /// </summary>
        public string ManufactureCode { get; internal set; }

        /// <summary>
        /// Gets or sets a value indicating whether recovery is used.
        /// </summary>
        public bool Recovery { get; internal set; }

        /// <summary>
        /// Gets or sets the spot count.
        /// </summary>
        public int SpotCount { get; internal set; }

        /// <summary>
        /// Gets or sets the flow cell count.
        /// </summary>
        public int FlowCellCount { get; internal set; }

        /// <summary>
        /// Gets or sets the channel count.
        /// </summary>
        public int ChannelCount { get; internal set; }

        /// <summary>
        /// Gets or sets the list of detection spots.
        /// </summary>
        public List<DetectionSpot> Spots { get; internal set; }

        private readonly List<FlowCell> _flowCells = new List<FlowCell>();

        private readonly ILogger _logger;

        private Ifc()
        {
            _logger = LogManager.Instance.GetLogger(this.GetType());
        }

        internal Ifc(IniSection section) : this()
        {
            LoadDefinition(section);
        }

        /// <summary>
        /// Initializes a new instance of <see cref="Ifc"/>.
        /// </summary>
        /// <param name="ifc">IFC data to be cloned.</param>
        public Ifc(Ifc ifc) : this()
        {
            this.IfcType = ifc.IfcType;
            Name = ifc.Name;
            Description = ifc.Description;
            ManufactureCode = ifc.ManufactureCode;
            Recovery = ifc.Recovery;
            ChannelCount = ifc.ChannelCount;
            FlowCellCount = ifc.FlowCellCount;
            SpotCount = ifc.SpotCount;
            Spots = ifc.Spots.ToList();
            // The lists are copied, but the FlowCell objects are shared. Offsets registered later
            // on one Ifc show up on the clone as well.
            _flowCells = ifc._flowCells.ToList();
        }

        /// <summary>
        /// Initializes a new instance of <see cref="Ifc"/> class based on <see cref="IfcData"/>.
        /// </summary>
        /// <param name="ifcData">IFC info returned by IIfc.ReadCurrentConfig.</param>
        public Ifc(IfcData ifcData) : this()
        {
            IfcType = Name = Description = ifcData.IfcType;
            ManufactureCode = ifcData.ManufactureCode;
            Recovery = false; //This info is not provided by IIfc.ReadCurrentConfig
            ChannelCount = ifcData.ChannelCount;
            FlowCellCount = ifcData.FlowCellCount;
            SpotCount = ifcData.SpotCount;
            Spots = ifcData.Spots;
            PopulateFlowCells(Spots);
            
            // Dead volumes are loaded after the flow cells exist, because each definition is
            // attached to an existing FlowCell.
            LoadFlowPathVolumeOffsetsDefinitions(ifcData.DeadVolumes);
        }

        /// <summary>
        /// Populates the list of flow cells (i.e., <see cref="_flowCells"/>) from a list of <see cref="DetectionSpot"/>s.
        /// </summary>
        /// <param name="spots">Spots list.</param>
        private void PopulateFlowCells(IEnumerable<DetectionSpot> spots)
        {
            _flowCells.Clear();
            foreach (var spot in spots)
            {
                if (spot.IsFlowCellAvailable && _flowCells.All(f => f.Number != spot.FlowCell))
                {
                    _flowCells.Add(new FlowCell(spot.FlowCell));
                }
            }

            if (_flowCells.Count == 0)
            {
                // A layout without flow cells gets a single cell numbered 0, so lookups by
                // FlowCell 0 still succeed.
                _flowCells.Add(new FlowCell(0));
            }
        }

        private static int LoadNumericValue(IniSection section, string key, int defaultValue)
        {
            if (section.TryGetKeyValue(key, out var val))
            {
                // Negative or non-numeric values are rejected. A missing key falls back to the
                // default.
                if (!int.TryParse(val, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out var ret) || ret < 0)
                {
                    throw new IniFileException(section.SectionName,key, "Invalid value at key: " + key);
                }
                return ret;
            }
            return defaultValue;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "Desc")]
        private void LoadDefinition(IniSection iniSection)
        {
            if (!iniSection.TryGetKeyValue("Type", out string str))
            {
                throw new IniFileException(iniSection.SectionName, "Type", "Missing required key: Type");
            }
            IfcType = str.Trim();

            if (!iniSection.TryGetKeyValue("Name", out str))
            {
                throw new IniFileException(iniSection.SectionName, "Name", "Missing required key: Name");
            }
            Name = str.Trim();

            if (!iniSection.TryGetKeyValue("Desc", out str))
            {
                throw new IniFileException(iniSection.SectionName, "Desc", "Missing required key: Desc");
            }
            Description = str.Trim();

            Recovery = iniSection.GetBool("Recovery", false);

            ChannelCount = LoadNumericValue(iniSection, "Channels", 0);
            FlowCellCount = LoadNumericValue(iniSection, "FlowCells", 0);
            SpotCount = LoadNumericValue(iniSection, "Spots", 0);

            var spotList = new List<DetectionSpot>();
            // A count of 0 gives one pass with the number 0, which DetectionSpot treats as not
            // specified.
            int channel = ChannelCount > 0 ? 1 : 0;
            int channels = ChannelCount > 0 ? ChannelCount : 1;
            for (int c = 0; c < channels; c++)
            {
                var flowCell = FlowCellCount > 0 ? 1 : 0;
                var flowCells = FlowCellCount > 0 ? FlowCellCount : 1;
                for (int f = 0; f < flowCells; f++)
                {
                    IEnumerable<string> spots;
                    if (SpotCount <= 0)
                    {
                        spots = new[] {""};
                    }
                    else
                    {
                        // With an odd count the reference spot is SpotCount/2+1, for example 3 gives
                        // 2 and 5 gives 3. With an even count it is SpotCount+1, which is outside
                        // the range, so no spot is named "r".
                        int referenceSpotNumber = SpotCount % 2 == 1 ? SpotCount/2 + 1 : SpotCount + 1;
                        spots = Enumerable.Range(1, SpotCount).Select(i =>
                        {
                            return i == referenceSpotNumber ? "r" : i.ToString(NumberFormatInfo.InvariantInfo);
                        }) ;
                    }

                    foreach (var spot in spots)
                    {
                        spotList.Add(new DetectionSpot(channel, flowCell, spot));
                    }
                    flowCell++;
                }
                channel++;
            }

            this.Spots = spotList;
            this.PopulateFlowCells(spotList);

            // Called last, so that every key read above counts as used.
            iniSection.CheckForUnusedKeys();
        }

        private static bool IsZeroFlowRate(float flowRate) => Math.Abs(flowRate - 0.0F) <= 0.0001F;

        /// <summary>
        /// Tries getting <see cref="FlowCell"/> object corresponding to a flow cell number from this IFC.
        /// </summary>
        /// <param name="flowCell">Flow cell number.</param>
        /// <param name="returnedFlowCell"><see cref="FlowCell"/> object corresponding to <paramref name="flowCell"/>.</param>
        /// <returns><c>true</c> if the flow cell was successfully found, otherwise <c>false</c>.</returns>
        internal bool TryGetFlowCell(int flowCell, out FlowCell returnedFlowCell)
        {
            returnedFlowCell = _flowCells.FirstOrDefault(f => f.Number == flowCell);
            return returnedFlowCell != null;
        }

        /// <summary>
        /// Checks the validity of a flow path given the flow cells available in this IFC.
        /// </summary>
        /// <param name="theFlowPath">Flow path, a list of comma separated flow-cell numbers.</param>
        /// <returns><c>true</c> if the list of flow-cells forms a valid flow path, <c>false</c> otherwise.</returns>
        public bool IsFlowPathValid(string theFlowPath)
        {
            // Each comma-separated entry must equal a flow cell number exactly. Spaces or an empty
            // entry make the path invalid.
            return theFlowPath.Split(Common.CommaArray).All(n => _flowCells.Any(fc => n.Equals(fc.Number.ToString(NumberFormatInfo.InvariantInfo), StringComparison.OrdinalIgnoreCase)));
        }

        /// <summary>
        /// Returns dead volume at the specified flow cell and flow rate.
        /// </summary>
        /// <param name="flowCell">Flow cell number.</param>
        /// <param name="flowRate">Flow rate in microliters per second.</param>
        /// <param name="theFlowPath">Flow path, a list of comma separated flow cell numbers, including <paramref name="flowCell"/>.</param>
        /// <returns>Volume offset in microliters.</returns>
        public double GetFlowCellVolumeOffset(int flowCell, string theFlowPath, float flowRate)
        {
            if (IsZeroFlowRate(flowRate))
            {
                return 0;
            }

            var flowCellAddress = _flowCells.FirstOrDefault(f => f.Number == flowCell);
            if (flowCellAddress == null)
            {
                throw new MethodRun.Exceptions.MethodRunException(MethodRunExitCode.VolumeOffsetFcNotFound, string.Format(CultureInfo.InvariantCulture, "Cannot find volume offset flow cell={0}", flowCell));
            }

            if (!IsFlowPathValid(theFlowPath))
            {
                throw new MethodRun.Exceptions.MethodRunException(MethodRunExitCode.VolumeOffsetBadFlowPath, string.Format(CultureInfo.InvariantCulture, "Flowpath \"{0}\" is not valid for fetching volume offset", theFlowPath));
            }

            return flowCellAddress.GetFlowPathVolumeOffset(theFlowPath, flowRate);
        }

        /// <summary>
        /// Returns time offset at a specified flow cell.
        /// </summary>
        /// <param name="flowCell">Flow cell number</param>
        /// <param name="flowRate">Flow rate in microliters per second.</param>
        /// <param name="theFlowPath">Flow path, a list of comma separated flow cell numbers, including <paramref name="flowCell"/>.</param>
        /// <returns>Time offset in seconds.</returns>
        public float GetFlowCellTimeOffset(int flowCell, string theFlowPath, float flowRate)
        {
            if (IsZeroFlowRate(flowRate))
            {
                return 0;
            }
            // The volume divided by the flow rate is scaled by 60. For example, 2 µl at 12 gives
            // 10 s.
            return (float) (GetFlowCellVolumeOffset(flowCell, theFlowPath, flowRate) / flowRate * 60);
        }

        /// <summary>
        /// Tries parsing a string with flow rate value of numbers or expressions separated by semicolons into the <see cref="IFlowCellVolumeOffset"/> objects.
        /// </summary>
        /// <param name="volumeList">A string with a list of flow rate values of numbers or expressions separated by semicolons</param>
        /// <param name="returnedErrorMessage">Error message if parsing failed.</param>
        /// <returns>Array of parsed objects if parsing was successful, <c>null</c> otherwise.</returns>
        private static IFlowCellVolumeOffset[] ParseFlowPathVolumeOffsetHandlers(string volumeList, out string returnedErrorMessage)
        {
            var volumes = volumeList.Split(Common.SemicolonArray);

            var handlers = new List<IFlowCellVolumeOffset>();
            returnedErrorMessage = null;

            foreach (var volume in volumes)
            {
                IFlowCellVolumeOffset handler;
                // A token that parses as a number becomes a constant offset. Any other token is
                // treated as an expression and must validate.
                if (double.TryParse(volume, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out var constVolume))
                {
                    handler = new FlowCellVolumeOffset(constVolume);
                }
                else
                {
                    var expressionHandler = new ExpressionBasedFlowCellVolumeOffset(volume);
                    if (!expressionHandler.ValidateExpression(out returnedErrorMessage))
                    {
                        // The first invalid expression stops parsing, and its message is returned.
                        return null;
                    }
                    handler = expressionHandler;
                }
                handlers.Add(handler);
            }

            return handlers.ToArray();
        }

        internal void LoadFlowPathVolumeOffsetsDefinitions(IEnumerable<string> definitions)
        {
            foreach (var definition in definitions)
            { //Format of definition example is: "1 =0.01; 1,3 = 0.01; 1,3,4 = 0.01", hence finding the 1st '=' for Key,Value:
                // Each definition is split at its first '='. A definition with no '=' makes
                // IndexOf return -1, and Substring then throws.
                var separatorPosition = definition.IndexOf('=');
                var flowCellSpec = definition.Substring(0, separatorPosition);
                var offsetSpecification = definition.Substring(separatorPosition + 1);
                if (!TryParseAndAddVolumeDefinition(flowCellSpec, offsetSpecification, out var errorMessage))
                {
                    var errorCode = RunTimeError.Create(MethodRunExitCode.InvalidIfcDeadVolumeDefinition);
                    _logger.Error(string.Format(CultureInfo.InvariantCulture, "{0} - {1}", errorCode, errorMessage));

                    throw new MethodInstrumentErrorException(errorCode);
                }
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private bool TryParseAndAddVolumeDefinition(string theFlowPath, string volumeOffsetList, out string errorMessageIfFailure)
        {
            var fcsInFlowPath = theFlowPath.Split(Common.CommaArray);

            var volumeHandlers = ParseFlowPathVolumeOffsetHandlers(volumeOffsetList, out string errorMessage);
            if (volumeHandlers == null)
            {
                errorMessageIfFailure = string.Format(
                    CultureInfo.InvariantCulture,
                    "Invalid volume in dead volume list: {0} - {1}",
                    volumeOffsetList,
                    errorMessage);
                return false;
            }

            // There must be one volume per flow cell in the path. For example, "1,3" needs two
            // volumes such as "0.01;0.02".
            if (volumeHandlers.Length != fcsInFlowPath.Length)
            {
                errorMessageIfFailure = 
                    string.Format(CultureInfo.InvariantCulture, "Mismatch between number of flow cells and number of volumes in volume list: " + volumeOffsetList);
                return false;
            }

            try
            {
                int index = 0;
                foreach (string flowCellText in fcsInFlowPath)
                {
                    int flowCellNumber;
                    if (!int.TryParse(flowCellText, out flowCellNumber))
                    {
                        errorMessageIfFailure = string.Format(
                            CultureInfo.InvariantCulture,
                            "Invalid Ifc Flow path: \"{0}\", Flow cell \"{1}\" is not a valid number",
                            theFlowPath, fcsInFlowPath[index]);
                        return false;
                    }
                    // Only cells 1 to FlowCellCount are accepted, so the 0 placeholder cell and
                    // any cell beyond the count are rejected.
                    if (flowCellNumber < 1 || flowCellNumber > this.FlowCellCount)
                    {
                        errorMessageIfFailure = string.Format(
                            CultureInfo.InvariantCulture,
                            "Invalid Ifc Flow path: \"{0}\", Flow cell \"{1}\" is out of range, allowed range: {2} - {3}",
                            theFlowPath, fcsInFlowPath[index],
                            1, this.FlowCellCount);
                        return false;
                    }
                    if (!this.TryGetFlowCell(flowCellNumber, out FlowCell fc))
                    {
                        errorMessageIfFailure = string.Format(CultureInfo.InvariantCulture, "Failed to fetch flow cell: {0}", flowCellNumber);
                        return false;
                    }
                    // Each cell stores the handler for its own position, keyed by the full path
                    // text. Cells earlier in the path keep their entries if a later cell fails.
                    fc.SetFlowPathVolumeOffset(theFlowPath, volumeHandlers[index]);
                    index++;
                }
            }
            catch (Exception ex)
            {
                errorMessageIfFailure = ex.Message;
                return false;
            }

            errorMessageIfFailure = null;
            return true;
        }

        /// <summary>
        /// Each key is a flow path and its value is the volume list. The first bad entry throws,
        /// and entries added before it stay.
        /// </summary>
        internal void LoadFlowPathVolumeOffsetsDefinition(IniSection iniSection)
        {
            foreach (var kv in iniSection.Keys)
            {
                if (!TryParseAndAddVolumeDefinition(kv.Name, kv.Content, out string errorMessage))
                {
                    throw new IniFileException(iniSection.SectionName, kv.Name, errorMessage);
                }
            }
        }
    }
}
