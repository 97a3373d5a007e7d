using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.Common.MethodBuilderModel.Models.CycleRunList;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Common.Resources;
using Solrato.Platform20.Common.Resources.Attributes;
using Solrato.Platform20.Common.Resources.Converters;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    /// <summary>
    ///     Represent the method runner layout
    /// </summary>
    [DataContract(Name = "Method")]
    [KnownType(typeof(EmptyPositioningVial))]
    public class Method : IDisposable, IFeatureOwner, IDataCollectionRateCallback
    {
        /// <summary>
        ///     Empty constructor for serialization
        /// </summary>
        public Method()
        {
            RunningBuffer = "Buffer";
            ConcentrationUnit = ConcentrationUnitType.nM;
            AssaySteps = new AssayStepCollection();
            ChannelSelections = new List<ChannelSelection>();
            // Channels 1 to 8 start out used. The other channel methods rely on each number
            // appearing exactly once, because they look channels up with Single.
            for (int i = 1; i <= 8; i++)
            {
                ChannelSelections.Add(new ChannelSelection(i, true));
            }
            PositioningSettings = new PositioningSettings();
            ControlTypeSolutions = new List<ControlTypeSolution>();
            IsSettingsPanelExpanded = true;
        }

        /// <summary>
        /// The configuration for this method based on the Instrument type. Must be synchronized before attempting to 
        /// get data from the member.
        /// </summary>
        [CompareIgnore]
        public InstrumentCommandConfigurationWrapper InstrumentCommandConfigurationWrapper { get; set; }
        /// <summary>
        ///     The collection of assay sets containing a collection of assays
        /// </summary>
        public AssayStepCollection AssaySteps { get; set; }

        /// <summary>
        ///     The solution used as running buffer
        /// </summary>
        public string RunningBuffer { get; set; }

        /// <summary>
        ///     A flag value indicating whether GxP Locked Channels are part of the method or not
        /// </summary>
        public bool IsGxPLockedChannels { get; set; }

        /// <summary>
        ///     Verify that the running buffer name is valid. Only allows characters that'll work with the filesystem.
        /// </summary>
        /// <returns>A validation string </returns>
        public virtual ValidationString VerifyRunningBuffer()
        {
            return new ValidationString(35);
        }

        /// <summary>
        ///     Hz. (Data Collection rate)
        /// </summary>
        public int DataCollectionRate { get; set; }

        /// <summary>
        ///     deg C. True if the temperature is not "NA"
        /// </summary>
        public bool TrayTemperatureFixed { get; set; }

        /// <summary>
        ///     deg C. Stores the actual temperature (which can be fixed or not)
        /// </summary>
        public int TrayTemperature { get; set; }

        /// <summary>
        ///     The list of ChannelSelections that indicates which channel is in use and locked
        /// </summary>
        public List<ChannelSelection> ChannelSelections { get; private set; }

        /// <summary>
        ///     Unit of concentration
        /// </summary>
        public ConcentrationUnitType ConcentrationUnit { get; set; }

        public List<ConcentrationUnitSetting> ConcentrationUnitSettings { get; set; } = new List<ConcentrationUnitSetting>();

        public List<int> UseFlowCells { get; set; } = new List<int>();

        public List<int> ReferenceFlowCells { get; set; } = new List<int>();

        /// <summary>
        ///     Wrapper for positioning settings
        /// </summary>
        public PositioningSettings PositioningSettings { get; set; }

        /// <summary>
        /// Gets or sets the method run settings
        /// </summary>
        public CycleRunListSettings CycleRunListSettings
        {
            // The settings are created lazily, so the getter never returns null even after a
            // deserializer has skipped the constructor.
            get { return _cycleRunListSettings ?? (_cycleRunListSettings = new CycleRunListSettings()); }
            set { _cycleRunListSettings = value; }
        }

        /// <summary>
        ///     Verify that the plate name is valid. Only allows characters that'll work with the filesystem.
        /// </summary>
        /// <returns>A validation string </returns>
        public virtual ValidationString VerifyPlateName()
        {
            return new ValidationString(35);
        }

        /// <summary>
        ///     Gets and sets the custom reagent flask content
        /// </summary>
        public PositioningVial CustomReagentFlaskContent { get; set; }

        /// <summary>
        /// A list of the solutions bound to each injection type.
        /// </summary>
        public List<ControlTypeSolution> ControlTypeSolutions { get; set; }

        /// <summary>
        /// Gets or sets the grid sort order for the total volume view.
        /// </summary>
        public TotalVolumeGridSortOrder TotalVolumeGridSortOrder { get; set; }

        /// <summary>
        /// Gets or sets the method positions' sort order.
        /// </summary>
        public ListSortDirection PositionSortOrder { get; set; }

        /// <summary>
        /// Gets or sets the Hotel model - the objects and their order in the RackDefinitions.
        /// </summary>
        [CompareIgnore]
        public Hotel Hotel { get; set; }

        /// <summary>
        /// Gets or sets an indication of if the settings panel is expanded or collapsed.
        /// </summary>
        [CompareIgnore]
        public bool IsSettingsPanelExpanded { get; set; }

        /// <summary>
        /// Gets whether the instrument type is Sprint with the Immobilization feature installed.
        /// </summary>
        [CompareIgnore]
        public virtual bool IsImmobilization
        {
            get { return false; }
        }

        /// <summary>
        ///     Validate the current method
        /// </summary>
        public MethodValidationResult Validate()
        {
            MethodValidationResult result = new MethodValidationResult();
            // The result stays not OK unless every check passes. Only the first problem found is
            // reported.
            result.MethodOk = false;
            if (!AssaySteps.Any())
            {
                result.MethodOk = false;
                result.ErrorText = "The method does not contain any steps.";
                return result;
            }

            if (string.IsNullOrEmpty(RunningBuffer))
            {
                result.MethodOk = false;
                result.ErrorText = "No running buffer has been defined in method definition.";
                return result;
            }

            foreach (AssayStep singleAssayStep in AssaySteps)
            {
                // Top-level steps and their direct children are checked, but deeper descendants
                // are not. A null CycleTemplate or collection throws rather than being reported as
                // invalid.
                if (!singleAssayStep.CycleTemplate.CommandList.Any())
                {
                    result.ErrorText = string.Format(CultureInfo.CurrentCulture, "The step {0} does not contain any commands.",
                        singleAssayStep.Name);
                    return result;
                }

                if (!singleAssayStep.CycleRunCollection.Any())
                {
                    result.ErrorText = string.Format(CultureInfo.CurrentCulture, "The step {0} does not contain any cycles.",
                        singleAssayStep.Name);
                    return result;
                }

                if (!singleAssayStep.ChannelSelections.Any(ch => ch.IsChannelUsed))
                {
                    result.ErrorText = string.Format(CultureInfo.CurrentCulture,
                        "The step {0} does not contain any used channels.",
                        singleAssayStep.Name);
                    return result;
                }

                foreach (AssayStep singleChildAssayStep in singleAssayStep.ChildSteps)
                {
                    if (!singleChildAssayStep.CycleTemplate.CommandList.Any())
                    {
                        result.ErrorText = string.Format(CultureInfo.CurrentCulture,
                            "The repeat within step {0} does not contain any commands.", singleChildAssayStep.Name);
                        return result;
                    }

                    if (!singleChildAssayStep.CycleRunCollection.Any())
                    {
                        result.ErrorText = string.Format(CultureInfo.CurrentCulture,
                            "The repeat within step {0} does not contain any cycles.",
                            singleChildAssayStep.Name);
                        return result;
                    }

                    if (!singleChildAssayStep.ChannelSelections.Any(ch => ch.IsChannelUsed))
                    {
                        result.ErrorText = string.Format(CultureInfo.CurrentCulture,
                            "The repeat within step {0} does not contain any used channels.",
                            singleChildAssayStep.Name);
                        return result;
                    }
                }
            }

            result.MethodOk = true;
            return result;
        }

        /// <summary>
        ///     Reset all not gx-locked steps in the method
        /// </summary>
        public void ResetPositioning(bool isGxPPublished)
        {
            foreach (var assayStep in AssaySteps)
            {
                // The non-short-circuit & is harmless here because both operands are plain bools.
                // A GxP-locked step is reset only while the method is not GxP published.
                if (!(assayStep.IsGxPLocked & isGxPPublished))
                {
                    assayStep.ResetPositioning();
                }
            }
        }

        public void LockAllPositions()
        {
            // This covers every step and sub-step, reaching the rows through
            // TotalCycleRunCollection.
            foreach (var positionRow in from assayStep in AllStepsRecursively()
                                        from cycleInstance in assayStep.TotalCycleRunCollection.CycleInstanceList
                                        from commandCycleData in cycleInstance.CycleDataRow.TotalCommandCycleDataList()
                                        from positionRow in commandCycleData.PositionRows
                                        select positionRow)
            {
                positionRow.PositionLocked = true;
            }
        }

        public IList<string> ControlBlankSolutionNameList()
        {
            // These lists are read-only copies; further changes go through SetControlValue.
            return ControlTypeSolutions.Where(t => t.ControlType == MethodRunInjectionControlType.BlankControl).Select(i => i.Solution).ToList().AsReadOnly();
        }
        public IList<string> ControlPositiveSolutionNameList()
        {
            return ControlTypeSolutions.Where(t => t.ControlType == MethodRunInjectionControlType.PositiveControl).Select(i => i.Solution).ToList().AsReadOnly();

        }
        public IList<string> ControlNegativeSolutionNameList()
        {
            return ControlTypeSolutions.Where(t => t.ControlType == MethodRunInjectionControlType.NegativeControl).Select(i => i.Solution).ToList().AsReadOnly();
        }


        static readonly List<CommandType> CommandsThatCanHaveControls = new List<CommandType>
                             {
                                 CommandType.Enhancement,
                                 CommandType.SingleCycleKinetics,
                                 CommandType.Analyte,
                                 CommandType.Capture,
                                 CommandType.General,
                                 CommandType.Aba,
                                 CommandType.Regeneration,
                                 CommandType.Dual
                             };
        public static bool CanCommandHaveControls(CommandType commandType)
        {
            return CommandsThatCanHaveControls.Contains(commandType);
        }
              
        public void SetControlValue(string solutionName, MethodRunInjectionControlType injectionControlType)
        {
            var control = ControlTypeSolutions.FirstOrDefault(t => t.Solution == solutionName);
            // Choosing None removes the entry, so ControlTypeFor still returns None for it because
            // an absent entry already reads as None. Entries are matched by exact, case-sensitive
            // solution name, and only the first match is updated or removed.
            if (injectionControlType == MethodRunInjectionControlType.None) // If none no need to persist
            {
                if (control != null)
                {
                    ControlTypeSolutions.Remove(control);
                }
                return;
            }

            if (control != null)
            {
                control.ControlType = injectionControlType;
            }
            else
            {
                ControlTypeSolutions.Add(new ControlTypeSolution(false, solutionName, injectionControlType));
            }
        }

        public MethodRunInjectionControlType ControlTypeFor(string solutionName)
        {
            var control = ControlTypeSolutions.FirstOrDefault(t => t.Solution == solutionName);

            return control == null ? MethodRunInjectionControlType.None : control.ControlType;
        }

        public void CreateHotel(RackDefinitions rackDefinitions)
        {
            if (rackDefinitions == null)
            {
                throw new ArgumentNullException("rackDefinitions");
            }

            var definitions = rackDefinitions.AvailableRackDefinitions(RackType.Sample);

            // Exactly 12 plate definitions are always produced. Existing definitions are reused by
            // index and any missing ones get default names, for example index 4 becomes "Plate 5".
            // Any definitions past index 11 are dropped by the Clear and AddRange that follow.
            var plateDefinitions = Enumerable.Range(0, 12).Select(FindOrCreateDefinition).ToList();
            PositioningSettings.PlateDefinitions.Clear();
            PositioningSettings.PlateDefinitions.AddRange(plateDefinitions);
            
            // Create a Rack linked to the right defs and containing the right amount of positions
            var racks = plateDefinitions.Select(p => CreateRack(p, definitions)).ToList();

            // Assign the racks pair-wise to the 6 trays in the hotel
            Hotel = new Hotel(new List<PositioningTray>
                                  {
                                      new PositioningTray(new List<Rack>
                                                              {
                                                                  racks[0],
                                                                  racks[1]
                                                              }),
                                      new PositioningTray(new List<Rack>
                                                              {
                                                                  racks[2],
                                                                  racks[3]
                                                              }),
                                      new PositioningTray(new List<Rack>
                                                              {
                                                                  racks[4],
                                                                  racks[5]
                                                              }),
                                      new PositioningTray(new List<Rack>
                                                              {
                                                                  racks[6],
                                                                  racks[7]
                                                              }),
                                      new PositioningTray(new List<Rack>
                                                              {
                                                                  racks[8],
                                                                  racks[9]
                                                              }),
                                      new PositioningTray(new List<Rack>
                                                              {
                                                                  racks[10],
                                                                  racks[11]
                                                              })
                                  });

        }

        private static Rack CreateRack(PlateDefinition plateDefinition, List<RackDefinition> definitions)
        {
            // If no tray definition has the plate's type, the first definition is used instead. An
            // empty definition list therefore throws here.
            return new Rack(definitions.FirstOrDefault(d => d.Name.Equals(plateDefinition.PlateType)) ?? definitions[0]) { Name = plateDefinition.PlateName };
        }

        private PlateDefinition FindOrCreateDefinition(int index)
        {
            // New plates default to "96 Well Microplate" with a one-based name.
            return PositioningSettings.PlateDefinitions.Count > index ? PositioningSettings.PlateDefinitions[index] : new PlateDefinition { PlateName = "Plate " + (index + 1), PlateType = "96 Well Microplate" };
        }

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Protected method for disposing the object if and when needed.
        /// </summary>
        /// <param name="disposing">indicates whether the object should be disposed</param>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            // Only managed state is released. A second call returns early, so AssaySteps is
            // disposed at most once.
            if (disposing)
            {
                AssaySteps.Dispose();
            }

            _disposed = true;
        }

        #endregion

        #region ChannelSelection

        public void SetIsChannelUsed(int channelNumber, bool value)
        {
            // Single throws for a channel number that is not in 1 to 8. The change is copied down
            // to every step, and the running buffer is passed along with it.
            ChannelSelections.Single(c => c.ChannelNumber == channelNumber).IsChannelUsed = value;
            AssaySteps.SetIsChannelUsed(channelNumber, value, RunningBuffer);
        }

        public event EventHandler<ChannelUsedEventArgs> ChannelUseChanged;

        public void OnChannelUseChanged(int channelNumber, bool value)
        {
            var eventArgs = new ChannelUsedEventArgs { Channel = channelNumber, IsUsed = value };
            // Copy-free null check: subscribers removed concurrently are not guarded against.
            if (ChannelUseChanged != null)
            {
                ChannelUseChanged(this, eventArgs);
            }
        }

        public bool IsChannelUsed(int channelNumber)
        {
            return ChannelSelections.Single(c => c.ChannelNumber == channelNumber).IsChannelUsed;
        }

        public bool IsChannelChanged(int channelNumber)
        {
            return ChannelSelections.Single(c => c.ChannelNumber == channelNumber).IsChannelUsedChanged;
        }

        #endregion

        #region AssayStepCollection

        public void RefreshCycleInstances()
        {
            AssaySteps.RefreshCycleInstances(ChannelSelections);
            // Unlocking runs after the cycle instances are rebuilt, because the rebuild can leave
            // rows from different commands locked to the same position with different content.
            UnlockRowsIfNecessary();
        }

        public bool IsAssayStepNameUnique(string newStepName)
        {
            // Names are compared case-sensitively using the current culture. An empty method
            // treats every name as unique.
            return AssaySteps.All(assayStep => !string.Equals(newStepName, assayStep.Name, StringComparison.CurrentCulture));
        }

        #endregion

        /// <summary>
        /// Gets all CycleDataRows containing CommandCycleData that is using the specified vial.
        /// </summary>
        /// <param name="vial">The vial.</param>
        /// <returns>all CycleDataRows containing CommandCycleData that is using the specified vial.</returns>
        public IEnumerable<CycleDataRow> CyclesUsingVial(InjectPosition vial)
        {
            return AssaySteps.SelectMany(step => CyclesUsingVial(step, vial));
        }

        /// <summary>
        /// Gets all CycleDataRows containing CommandCycleData that is using the specified vial for a specific step.
        /// </summary>
        /// <param name="step">The step to check.</param>
        /// <param name="vial">The vial to search for.</param>
        /// <returns>All cycledatarows in the step which contains commands that are using the specified vial.</returns>
        private static IEnumerable<CycleDataRow> CyclesUsingVial(AssayStep step, InjectPosition vial)
        {
            // Cannot use SelectMany as it won't perform an operation in the select, only the predicate, requiring two passes and a null check of the CycleTemplateId
            List<CycleDataRow> allRows = new List<CycleDataRow>();
            // Distinct removes a data row that is reached through more than one cycle instance, so
            // each row appears only once.
            allRows.AddRange(step.TotalCycleRunCollection.Select(rl => rl.CycleDataRow).Where(r => CycleUsingVial(r, vial)));
            return allRows.Distinct();
        }

        /// <summary>
        /// Determines whether a cycle is using a vial.
        /// </summary>
        /// <param name="cycle">The cycle.</param>
        /// <param name="vialPosition">The vial.</param>
        /// <returns>true if cycle uses the specified vial; otherwise false.</returns>
        private static bool CycleUsingVial(CycleDataRow cycle, InjectPosition vialPosition)
        {
            return
                cycle.TotalCommandCycleDataList().SelectMany(cd => cd.PositionRows).Any(
                    row => row.IsUsingVial(vialPosition));
        }

        /// <summary>
        /// Gets all positionrows that are using the specified vial.
        /// </summary>
        /// <param name="vial">The vial.</param>
        /// <returns>All positionrows in the CycleDataRows in the assaysteps which are using the specified vial.</returns>
        public IEnumerable<ICommandPositionRow> RowsUsingVial(InjectPosition vial)
        {
            return AssaySteps.SelectMany(step => RowsUsingVial(step, vial));
        }
       

        /// <summary>
        /// Gets all positionrows that are using the specified vial for a specific step.
        /// </summary>
        /// <param name="step">The step.</param>
        /// <param name="vial">The vial.</param>
        /// <returns>All positionrows that uses the specified vial in the specified step.</returns>
        private static IEnumerable<ICommandPositionRow> RowsUsingVial(AssayStep step, InjectPosition vial)
        {
            // Do not use SelectMany as it only performs an operation in the predicate and not in the selector, which will result in a double pass and NullReference Exceptions
            List<ICommandPositionRow> allRows = new List<ICommandPositionRow>();
            // Unlike CyclesUsingVial, these rows are not made distinct.
            allRows.AddRange(step.TotalCycleRunCollection.Select(rl => rl.CycleDataRow).SelectMany(r => r.TotalCommandCycleDataList()).SelectMany(d => d.PositionRows).Where(row => row.IsUsingVial(vial)));
            return allRows;
        }

        /// <summary>
        /// Gets all steps recursively; meaning the steps and all substeps.
        /// </summary>
        /// <returns>all steps</returns>
        public IEnumerable<AssayStep> AllStepsRecursively()
        {
            // Results are yielded lazily in depth-first pre-order, each parent before its
            // children. Changing ChildSteps during enumeration would break the iteration.
            foreach (var step in AssaySteps)
            {
                yield return step;

                foreach (var substep in SubstepsRecursively(step))
                {
                    yield return substep;
                }
            }
        }

        /// <summary>
        /// Gets all steps recursively; meaning the steps and all substeps.
        /// </summary>
        /// <param name="step">the step</param>
        /// <returns>all steps</returns>
        private static IEnumerable<AssayStep> SubstepsRecursively(AssayStep step)
        {
            foreach (var child in step.ChildSteps)
            {
                yield return child;
                foreach (var substep in SubstepsRecursively(child))
                {
                    yield return substep;
                }
            }
        }

        #region Volume

        public int S1Volume()
        {
            // With no instrument configuration loaded the volume is reported as 0. The wrapper
            // itself is dereferenced here, so it must be set before this method is called.
            if (InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration == null)
            {
                return 0;
            }
            // The sum covers top-level steps only and goes through TotalCycleRunCollection rather
            // than walking child steps. It counts only rows whose first channel draws from the
            // solution bottle. Each row's volume comes from its own command and the wrapper's
            // volume calculator.
            var volume = AssaySteps.SelectMany(assayStep => assayStep.TotalCycleRunCollection, (assayStep, cycle) => new { assayStep, cycle })
                .SelectMany(a => a.cycle.CycleDataRow.TotalCommandCycleDataList(), (a, commandCycleData) => new { a, commandCycleData })
                .SelectMany(a => a.commandCycleData.PositionRows, (a, commandPositionRow) => new { a, commandPositionRow })
                .Where(a => a.commandPositionRow.Channels[0].SolutionPosition.Bottle == Bottle.CustomReagent)
                .Sum(a => a.a.commandCycleData.Command.S1Volume(new CommandVolumeCalculationParameters(a.a.commandCycleData, a.commandPositionRow), InstrumentCommandConfigurationWrapper.VolumeCalculator));
            // Worked example: dead volume 20, summed volume 103.4 and rounding factor 10 give
            // ceiling(123.4 / 10) * 10 = 130. The dead volume is added only when some volume is
            // actually drawn. A sum within 0.00001 of zero returns 0, so an unused S bottle
            // reports no volume at all rather than just its dead volume.
            return Math.Abs(volume) < 0.00001 ? 0 : (int)(Math.Ceiling((InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.SPositionConfiguration.DeadVolume + volume) / InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.SPositionConfiguration.RoundingFactor) * InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.SPositionConfiguration.RoundingFactor);
        }

        public void ResetSolutionForCommandoInCycles(BaseCommand command, PositionRowType positionRowType)
        {
            var myStep = GetAssayStepUsedByCommando(command);
            if (myStep != null)
            {

                foreach (var cycleRow in myStep.CycleRunCollection)
                {
                    var cntCommand = cycleRow.CycleDataRow.TotalCommandCycleDataList().FirstOrDefault(x => x.Command == command);
                    // Only the first command entry and the first row of the requested type in each
                    // cycle are cleared. Each cycle of the step's own CycleRunCollection is
                    // visited.
                    var cntPositionRow = cntCommand?.PositionRows.FirstOrDefault(y => y.PositionRowType == positionRowType);


                    cntPositionRow?.Channels.ForEach(i =>
                    {
                        i.SolutionName = "";
                    });
                }
            }
        }

        private AssayStep GetAssayStepUsedByCommando(BaseCommand command)
        {
            foreach (var step in AssaySteps)

            {

                // Only the step and its direct children are searched, and the first match wins.
                // Null means the command belongs to no step, and then nothing is reset.
                if (step.CycleTemplate.CommandList.Contains(command))
                {
                    return step;
                }
                foreach (var subStep in step.ChildSteps.Where(subStep => subStep.CycleTemplate.CommandList.Contains(command)))
                {
                    return subStep;
                }

            }
            return null;
        }


        #endregion

        /// <summary>
        ///     Unlocks all locked positionrows if all channels are the same as specified vial.
        /// </summary>
        /// <param name="newContent">PositioningVial</param>
        public void UnlockAllWithContent(PositioningVial newContent)
        {
            foreach (var allSteps in AllStepsRecursively())
            {
                foreach (var allCycles in allSteps.TotalCycleRunCollection)
                {
                    foreach (var allCommands in allCycles.CycleDataRow.TotalCommandCycleDataList())
                    {
                        foreach (var allPostitionRows in allCommands.PositionRows)
                        {
                            var unlockPosition = true;

                            // A row is unlocked only when every used channel would create a vial
                            // equal to the new content. A row with no used channels is always
                            // unlocked. The loop keeps going after a mismatch, so
                            // CreatePositioningVial is still called for the remaining channels.
                            foreach (var usedChannel in allPostitionRows.Channels.Where(x => x.IsChannelUsed).ToList())
                            {
                                if (!usedChannel.Command.CreatePositioningVial(this, usedChannel,
                                    allPostitionRows.PositionRowType).Equals(newContent))
                                {
                                    unlockPosition = false;
                                }
                            }

                            if (unlockPosition)
                            {
                                allPostitionRows.PositionLocked = false;
                            }
                        }
                    }
                }
            }
        }

        public bool HasRowsFromGxPLockedAssayStepsInReagentBottle()
        {
            // This looks only at each step's own CycleRunCollection and compares the vials against
            // CustomReagentFlaskContent. A null flask content makes Equals return false for every
            // vial.
            return AllStepsRecursively().Any(s =>s.IsGxPLocked && s.CycleRunCollection
                .SelectMany(c => c.CycleDataRow.TotalCommandCycleDataList().SelectMany(d => d.PositionRows)
                    .SelectMany(p => p.Channels.Where(ch => ch.IsChannelUsed).Select(chan => chan.Command.CreatePositioningVial(this, chan, p.PositionRowType))))
                .Any(vial => vial.Equals(CustomReagentFlaskContent)));
        }

        private bool ControlFeatureUsed(AssayStepType assayStepType)
        {
            foreach (var step in AllStepsRecursively())
            {
                if (step.AssayStepType == assayStepType)
                {
                    return true;
                }
            }
            return false;
        }

        private bool ControlFeatureUsed(CommandType commandType)
        {
            foreach (var step in AllStepsRecursively())
            {
                if (step.CycleTemplate.CommandList.Any(x => x.CommandType == commandType))
                {
                    return true;
                }
            }
            return false;
        }

        private bool CleenScreenFeatureUsed()
        {
            foreach (var step in AllStepsRecursively())
            {
                foreach (var cycleRow in step.CycleTemplate.CommandList)
                {
                    if (cycleRow.CommandType == CommandType.Analyte || cycleRow.CommandType == CommandType.General)
                    {
                        // This cast assumes that General commands are also AnalyteCommand
                        // instances. Any other type would throw InvalidCastException here.
                        var analCycle = (AnalyteCommand)cycleRow;

                        if (analCycle.InjectionType == InjectionType.CleanScreen)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        private bool DilutionFeatureUsed()
        {
            foreach (var step in AllStepsRecursively())
            {
                foreach (var cycleRow in step.CycleTemplate.CommandList)
                {
                    // A command counts as using dilution if the dilution is variable or a fixed
                    // dilution has been set.
                    if (cycleRow.IsDilutionVariable || cycleRow.Dilution != null)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public IEnumerable<Feature> GetUsedFeatures()
        {
            var features = new List<Feature>();

            if (ControlFeatureUsed(AssayStepType.RmaxControl))
            {
                features.Add(new MethodBuilderFeature(MethodBuilderFeatureValue.RMaxControl));
            }

            if (CleenScreenFeatureUsed())
            {
                features.Add(new MethodBuilderFeature(MethodBuilderFeatureValue.CleanScreen));
            }

            if (ControlFeatureUsed(AssayStepType.Calibration))
            {
                features.Add(new MethodBuilderFeature(MethodBuilderFeatureValue.Calibration));
            }

            if (ControlFeatureUsed(AssayStepType.ChannelNormalization))
            {
                features.Add(new MethodBuilderFeature(MethodBuilderFeatureValue.ChannelNormalization));
            }

            if (ControlFeatureUsed(CommandType.Dual))
            {
                features.Add(new MethodBuilderFeature(MethodBuilderFeatureValue.DualCommand));
            }

            if (DilutionFeatureUsed())
            {
                features.Add(new MethodBuilderFeature(MethodBuilderFeatureValue.Dilution));
            }
            return features;
        }






        /// <summary>
        /// Unlocks locked position rows that share a vial position with rows of other commands and differing content.
        /// The command group with the fewest rows at that position stays locked.
        /// </summary>
        public void UnlockRowsIfNecessary()
        {
            // Locked rows are grouped by the solution position of their first channel; the other
            // channels are not looked at when grouping.
            var groupedRows = GetGroups(GetAllLockedPositionRows().GroupBy(a => a.Channels[0].SolutionPosition));
            foreach (var rows in groupedRows)
            {
                // Within each conflicting position, rows are grouped by the command of their first
                // channel and ordered by group size. All groups but the smallest are unlocked, so
                // the command with the fewest rows keeps the position. When two groups tie for
                // smallest, OrderBy keeps their input order and the first one stays locked.
                foreach (var row in rows.GroupBy(x => x.Channels[0].Command).OrderBy(y => y.Count()).Skip(1).SelectMany(x => x))
                {
                    row.PositionLocked = false;
                }
            }
        }

        private static IEnumerable<IGrouping<InjectPosition, ICommandPositionRow>> GetGroups(IEnumerable<IGrouping<InjectPosition, ICommandPositionRow>> groupedRows)
        {
            // A position counts as conflicting only when more than one command uses it and the
            // rows also differ in content. Content means the solution name, concentration,
            // molecular weight, dilution or the set of custom variables. Several commands that
            // share identical content therefore stay locked together. Every comparison is made
            // against the first row of the group and looks only at channel 0.
            return groupedRows.Where(x => x.Any(z => z.Channels[0].Command.UniqueId != x.First().Channels[0].Command.UniqueId) &&//multiple commands
                                          (x.Any(z => z.Channels[0].SolutionName != x.First().Channels[0].SolutionName) || //multiple solutions
                                           x.Any(z => !Equals(z.Channels[0].Concentration, x.First().Channels[0].Concentration)) || //multiple concentration
                                           x.Any(z => !Equals(z.Channels[0].MolecularWeight, x.First().Channels[0].MolecularWeight)) || //mult mol wts
                                           x.Any(z => !Equals(z.Channels[0].Dilution, x.First().Channels[0].Dilution)) || //mult dilution
                                           x.Any(z => z.Channels[0].CustomVariableValues.Any(a => !x.First().Channels[0].CustomVariableValues.Any(q => q.NameWithTypeSuffix.Equals(a.NameWithTypeSuffix))) || // different custom variables
                                                      z.Channels[0].CustomVariableValues.Count != x.First().Channels[0].CustomVariableValues.Count)));
        }

        private IEnumerable<ICommandPositionRow> GetAllLockedPositionRows()
        {
            // Only top-level steps are walked; rows of child steps are reached through each step's
            // TotalCycleRunCollection.
            return (from step in AssaySteps
                    from cycle in step.TotalCycleRunCollection
                    from commandCycleData in cycle.CycleDataRow.TotalCommandCycleDataList()
                    from positionRow in commandCycleData.PositionRows
                    where positionRow.PositionLocked
                    select positionRow);
        }

        /// <summary>
        /// Is a vial used in a locked assay step or a in locked a repeat
        /// GXP locked assay steps we cannot change
        /// Steps in locked repeats we cannot change
        /// </summary>
        public bool FromLockedAssayStep(InjectPosition vial)
        {
            if (AssaySteps.Where(step => step.CycleRunCollection.Any(c => c.CycleDataRow.TotalCommandCycleDataList().Any(dl => dl.PositionRows.Any(r => r.IsUsingVial(vial)))))
                               .Any(s => s.IsGxPLocked))
                return true;

            // The second check applies to steps that use the vial through TotalCycleRunCollection,
            // which includes repeat cycles. It is true only when both the step and at least one of
            // its child steps are GxP locked. The first check looks only at each step's own
            // CycleRunCollection.
            if (AssaySteps
                               .Where(step => step.TotalCycleRunCollection.Any(c => c.CycleDataRow.TotalCommandCycleDataList().Any(dl => dl.PositionRows.Any(r => r.IsUsingVial(vial))))).Where(s => s.ChildSteps.Any(cs => cs.IsGxPLocked) && s.IsGxPLocked).Any())
                return true;
            return false;
        }

        public void LockAllPositionsInLockedSteps()
        {
            foreach (var step in AssaySteps.Where(step => step.IsGxPLocked))
            {
                foreach (var cycle in step.TotalCycleRunCollection)
                {
                    // A cycle counts if it belongs to the locked step itself, or to a child step
                    // that is also GxP locked. First throws if a cycle's AssayStepId matches
                    // neither the step nor any of its children.
                    if (cycle.AssayStepId == step.Id || step.ChildSteps.First(cs => cs.Id == cycle.AssayStepId).IsGxPLocked)
                    {
                        foreach (var dataRow in cycle.CycleDataRow.TotalCommandCycleDataList())
                        {
                            foreach (var row in dataRow.PositionRows)
                            {
                                row.PositionLocked = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks through all the position rows to find those that are using a plate in a specific hotel position
        /// and in that case unlock them if they are not in a destinationvial.
        /// </summary>
        public void Unlock384PositionsInPlate(int trayIndex, int rackIndex)
        {
            foreach (var step in AllStepsRecursively())
            {
                foreach (var cycle in step.TotalCycleRunCollection)
                {
                    foreach (var dataRow in cycle.CycleDataRow.TotalCommandCycleDataList())
                    {
                        foreach (var row in dataRow.PositionRows.Where(r => r.PositionLocked))
                        {
                            foreach (var channel in row.Channels)
                            {
                                if (channel.SolutionPosition.HotelPosition.TrayIndex == trayIndex &&
                                    channel.SolutionPosition.HotelPosition.RackIndex == rackIndex)
                                {
                                    // Only locked rows that use the given tray and rack are
                                    // unlocked, and only when some channel sits at a row index
                                    // above 11 or in column 1. The break stops at the first such
                                    // channel, since one match is enough to unlock the whole row.
                                    if (channel.SolutionPosition.HotelPosition.Position.Row > 11 ||
                                        channel.SolutionPosition.HotelPosition.Position.Column == 1)
                                    {
                                        row.PositionLocked = false;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks through all the position rows to find those that are using a plate in a tray and in that case
        /// unlocks them if the tray is not in the list of selected trays.
        /// </summary>
        public void UnlockPositionsInUnselectedNumberOfTrays(int numberOfTrays)
        {
            // Zero trays means no tray selection has been made, so nothing is unlocked. Without
            // this check every locked row would be freed, because any tray index is at least 0.
            if (numberOfTrays == 0)
            {
                return;
            }
            foreach (var step in AllStepsRecursively())
            {
                foreach (var cycle in step.TotalCycleRunCollection)
                {
                    foreach (var dataRow in cycle.CycleDataRow.TotalCommandCycleDataList())
                    {
                        foreach (var row in dataRow.PositionRows.Where(r => r.PositionLocked))
                        {
                            foreach (var channel in row.Channels)
                            {
                                // Tray indices are zero-based, so with numberOfTrays 2 only trays
                                // 0 and 1 keep their locks.
                                if (channel.SolutionPosition.HotelPosition.TrayIndex >= numberOfTrays)
                                {
                                    row.PositionLocked = false;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        private bool _disposed;
        private CycleRunListSettings _cycleRunListSettings;
    }
}
