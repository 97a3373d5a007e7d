/*
 * Models one assay step: a command template (CycleTemplate), its own cycle instances
 * (CycleRunCollection), child steps, and a merged list (TotalCycleRunCollection) that
 * BuildTotalCycleList fills by interleaving copies of child cycles with this step's own cycles.
 * Command edits always go to the template first and are then repeated on every own cycle
 * instance's data row, so each row keeps the same command order as the template. Id is derived
 * from AssayStepType and NameIdentifier, and cycle instances refer to their step by that Id
 * string, so changing the type has to rewrite those references. Validate walks the own cycle
 * instances command by command and checks each variable value against the injection position row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    [DataContract(Name = "AssayStep")]
    [KnownType(typeof(ImmobilizationCycleTemplate))]
    [KnownType(typeof(CycleTemplate))]
    public partial class AssayStep : IDisposable
    {
        /// <summary>
        /// Backing field only; every write through NameIdentifier recomputes Id.
        /// </summary>
        private int _nameIdentifier;
        private AssayStepType _assayStepType;
        private bool _disposed;

        public string Name { get; set; }
        /// <summary>
        /// Virtual so derived step types can supply their own limits; each call builds a fresh
        /// ValidationString.
        /// </summary>
        public virtual ValidationString VerifySolutionName()
        {
            return new ValidationString(35);
        }

        public virtual ValidationString VerifyAssayStepName()
        {
            return new ValidationString(35);
        }

        /// <summary>
        /// Only UpdateId sets this, e.g. AssayStepType.Analysis with NameIdentifier 3 gives
        /// "Analysis_3". Cycle instances store this string as AssayStepId, so it must stay in step
        /// with both parts.
        /// </summary>
        public string Id { get; private set; }

        public int NameIdentifier
        {
            get => _nameIdentifier;
            set
            {
                _nameIdentifier = value;
                UpdateId();
            }
        }

        public AssayStepType AssayStepType
        {
            get => _assayStepType;
            private set
            {
                _assayStepType = value;
                UpdateId();
            }
        }

        /// <summary>
        /// Called from both the NameIdentifier and AssayStepType setters, so Id is correct only
        /// after the last of the two is assigned.
        /// </summary>
        private void UpdateId()
        {
            Id = AssayStepType + "_" + NameIdentifier;
        }

        /// <summary>
        /// Changing the type gives the step a new identifier and Id, then rewrites every cycle
        /// instance that pointed at the old Id. Setting the current type again is a no-op.
        /// </summary>
        public void UpdateType(AssayStepCollection assayStepList, AssayStepType newType)
        {
            if (newType == AssayStepType)
                return;
            // Find parent if any
            var parent = assayStepList.FirstOrDefault(x => x.ChildSteps.Any(z => z.Id == Id));

            // The parent lookup above and the rewrites below both match on the old Id, so it must
            // be read before NameIdentifier changes it.
            var previousId = Id;
            // The identifier is generated for the new type, then the type is set; Id passes
            // through a mixed value in between and is final after the type is assigned.
            NameIdentifier = IdHandler.GenerateNameIdentifier(assayStepList, newType);
            AssayStepType = newType;

            // Update occurrences in cycle data that has this as parent
            parent?.TotalCycleRunCollection.CycleInstanceList.FindAll(ci => ci.AssayStepId == previousId)
                .ForEach(ci => ci.UpdateAssayStepId(Id));

            // This step's own instances are rewritten too, so CycleRunCollection and the parent's
            // merged list both carry the new Id.
            CycleRunCollection.CycleInstanceList.FindAll(ci => ci.AssayStepId == previousId).ForEach(ci => ci.UpdateAssayStepId(Id));
        }

        /// <summary>
        /// Run list with at list one cycle data for each channel. With same lentgh as base cycle.
        /// </summary>
        public AssayStepCycleRunCollection CycleRunCollection { get; set; }

        /// <summary>
        /// Run list with contains full assaystep for each child when relevant.
        /// </summary>
        public AssayStepCycleRunCollection TotalCycleRunCollection { get; set; }

        /// <summary>
        /// The command list that every CycleDataRow in CycleRunCollection mirrors; AddCycleDataRow
        /// builds new rows from it.
        /// </summary>
        public CycleTemplate CycleTemplate { get; set; }
        public bool IsGxPLocked { get; set; }

        /// <summary>
        /// Steps whose cycles BuildTotalCycleList interleaves into TotalCycleRunCollection.
        /// </summary>
        public AssayStepCollection ChildSteps { get; set; }
        /// <summary>
        /// First, Last, Every, Distribute and RecurrenceType are only read when this step is
        /// someone's child: BuildTotalCycleList copies them into a WithInSetting.
        /// </summary>
        public bool First { get; set; }
        public bool Last { get; set; }

        public int Every { get; set; }
        public int Distribute { get; set; }
        public RecurrenceType RecurrenceType { get; set; }

        /// <summary>
        /// Defaults to 25 in the main constructor.
        /// </summary>
        public int AnalysisTemperature { get; set; }

        public List<ChannelSelection> ChannelSelections { get; set; }

        /// <summary>
        /// Returns false at the first failure. Child steps must have Every of at least 1, then
        /// every command cycle data in this step's own instances is checked; child cycles and the
        /// merged list are not visited.
        /// </summary>
        public bool Validate()
        {
            if (ChildSteps.Any(childStep => childStep.Every < 1))
                return false;

            foreach (var cycleTemp in CycleRunCollection.CycleInstanceList)
            {
                foreach (var cycleData in cycleTemp.CycleDataRow.TotalCommandCycleDataList())
                {
                    var command = cycleData.Command;
                    if (command.HasErrors)
                        return false;
                    // HasErrors has already been checked, so Wait and CarryOverControl commands
                    // can still fail; they only skip the variable-value checks.
                    if (command.CommandType == CommandType.Wait
                        || command.CommandType == CommandType.CarryOverControl)
                        continue;
                    if(!ValidateCommand(cycleData, command))
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Runs the variable-value checks in a fixed order and stops at the first one that fails. A
        /// running-buffer wash skips all of them, before the Injection row lookup.
        /// </summary>
        private static bool ValidateCommand(CommandCycleData cycleDataList, BaseCommand command)
        {
            if (ValidateWashCommand(command))
            {
                return true;
            }

            // Every cycle data row is expected to hold an Injection position row. First throws if
            // none exists.
            var pos = cycleDataList.PositionRows.First(x => x.PositionRowType == PositionRowType.Injection);
            if (!command.ValidateVariableSolution(pos))
                return false;

            if (!command.ValidateVariableContactTime(pos))
                return false;

            if (command.IsDissociationTimeVariable)
            {
                // For Aba commands the dissociation time is read from the FlankingInjection row. For other
                // commands it is read from the Injection row.
                var dissociationTime = command is Commands.AbaCommand ? cycleDataList.PositionRows.First(x => x.PositionRowType == PositionRowType.FlankingInjection).DissociationTime : pos.DissociationTime;
                if (!command.ValidateDissociationTime(dissociationTime, true))
                    return false;
            }

            // The flow rate is read from the Injection row.
            if (command.IsFlowRateVariable)
            {
                if (!command.ValidateFlowRate(pos.FlowRate, true))
                    return false;
            }

            if (!command.ValidateVariableMixSettings(cycleDataList))
                return false;

            if (!command.ValidateVariableFlankingSolution(cycleDataList))
                return false;

            if (command.IsFlankingContactTimeVariable)
            {
                // The flanking contact time always comes from the FlankingInjection row, whatever the command
                // type.
                var contactTime = cycleDataList.PositionRows.First(x => x.PositionRowType == PositionRowType.FlankingInjection).ContactTime;
                if (!command.ValidateFlankingContactTime(contactTime, true))
                    return false;
            }

            // The checks from here on are given the whole cycle data and read the rows they need
            // themselves.
            if (!command.ValidateVariableConcentration(cycleDataList))
                return false;
            if (!command.ValidateVariableMolecularWeight(cycleDataList))
                return false;

            if (!command.ValidateVariableDilution(cycleDataList))
                return false;

            if (!ValidateCustomValues(cycleDataList))
                return false;

            // Only has an effect for Aba commands.
            if (!ValidateAbaTotalVolume(cycleDataList, command, pos))
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Running buffer has no name and no range. It gets its value from a method level setting. Normal validation is thus not relevant.
        /// </summary>
        private static bool ValidateWashCommand(BaseCommand command)
        {
            // The property pattern matches only a WashCommand whose UseRunningBuffer is true; any
            // other command, including a null one, returns false.
            if (command is Commands.WashCommand {UseRunningBuffer: true})
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only the Injection row's channels are inspected, and only channels marked used. Numeric
        /// custom values go through the nullable numeric limits, others through the text limits; a
        /// null value is validated as an empty string.
        /// </summary>
        private static bool ValidateCustomValues(CommandCycleData cycleDataList)
        {
            
            if (cycleDataList.PositionRows.First(x => x.PositionRowType == PositionRowType.Injection).Channels
                .Any(channel => channel.IsChannelUsed &&
                                channel.CustomVariableValues.Any(customVariable =>
                                    customVariable.ValueType ==
                                    Commands.VariableValueType.Numeric
                                        ? !BaseCommand.UserDefinedNumericValueValidationLimits()
                                            .ValidateNullable(customVariable.Value?.ToString() ?? "").IsValid
                                        : !BaseCommand.UserDefinedTextValueValidationLimits()
                                            .Validate(customVariable.Value?.ToString() ?? "").IsValid)))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only Aba commands with at least one variable contact time, flow rate, dissociation time
        /// or flanking contact time are checked; everything else passes.
        /// </summary>
        private static bool ValidateAbaTotalVolume(CommandCycleData cycleDataList, BaseCommand command,
            ICommandPositionRow pos)
        {
            if (command is Commands.AbaCommand)
            {
                if (command.IsContactTimeVariable || command.IsFlowRateVariable ||
                    command.IsDissociationTimeVariable || command.IsFlankingContactTimeVariable)
                {
                    // The FlankingInjection row is passed as the dose; First throws if the cycle
                    // data has none.
                    var dose = cycleDataList.PositionRows.First(x => x.PositionRowType == PositionRowType.FlankingInjection);
                    // The is check above ensures this cast is not null.
                    var abaCommand = command as Commands.AbaCommand;
                    if (abaCommand.ValidateDynamicTotalVolume(pos, dose).IsInvalid)
                        return false;
                }
            }

            return true;
        }

        public ErrorInfo PositioningError { get; set; }

        /// <summary>
        /// Leaves ChildSteps, CycleTemplate, ChannelSelections and both run collections null, so
        /// methods such as Validate or AddCommand throw until they are assigned.
        /// </summary>
        public AssayStep()
        {

        }

        public AssayStep(List<ChannelSelection> channelSelections, AssayStepType stepAssayStepType, int nameIdentifier) : this(channelSelections, stepAssayStepType, nameIdentifier, string.Empty)
        {

        }

        /// <summary>
        /// NameIdentifier is set before AssayStepType, so Id is first built with the default type
        /// and corrected by the type setter. The remaining lines set defaults: no recurrence, Every
        /// and Distribute 1, empty children, template and run collections, temperature 25.
        /// </summary>
        public AssayStep(List<ChannelSelection> channelSelections, AssayStepType stepAssayStepType, int nameIdentifier, string stepName)
        {
            ChannelSelections = channelSelections;
            Name = stepName;
            NameIdentifier = nameIdentifier;
            AssayStepType = stepAssayStepType;

            RecurrenceType = RecurrenceType.None;
            Every = 1;
            First = false;
            Last = false;
            Distribute = 1;
            ChildSteps = new AssayStepCollection();
            CycleTemplate = new CycleTemplate();
            AnalysisTemperature = 25;
            CycleRunCollection = new AssayStepCycleRunCollection();
            TotalCycleRunCollection = new AssayStepCycleRunCollection();
        }

        /// <summary>
        /// A step already in ChildSteps is ignored. The child's own merged list is emptied; the
        /// parent's BuildTotalCycleList reads the child's CycleRunCollection, not that list.
        /// </summary>
        public void AddChildStep(AssayStep step)
        {
            if (ChildSteps.Contains(step))
                return;
            
            
            step.TotalCycleRunCollection.CycleInstanceList.Clear();
            ChildSteps.AddStep(step);
        }

        /// <summary>
        /// Removing a step that is not a child does nothing.
        /// </summary>
        public void RemoveChildStep(AssayStep step)
        {
            ChildSteps.RemoveStep(step);
        }

        public void MoveChildStep(int oldIndex, int newIndex)
        {
            ChildSteps.Move(oldIndex, newIndex);            
        }
        
        /// <summary>
        /// Creates a new cycle instance for all runs in cycle data if this is the first command being added.
        /// </summary>
        /// <param name="method">method model</param>
        /// <param name="type">Type of the command to add.</param>
        /// <returns>BaseCommand</returns>
        public BaseCommand AddCommandAndCycleIfNeeded(Method method, CommandType type)
        {
            // If adding command, and no cycle data exist, a cycle data will be created with default values.
            if (!CycleRunCollection.CycleInstanceList.Any() && CycleTemplate.CommandList.Count == 0)
            {
                AddCycleDataRow();
            }

            var newCommand = CycleTemplate.AddCommand(method, type, AssayStepType, true);

            foreach (var cycleRun in CycleRunCollection.CycleInstanceList)
            {
                cycleRun.CycleDataRow.AddCommand(newCommand, ChannelSelections);
            }

            return newCommand;
        }

        /// <summary>
        /// Same as AddCommandAndCycleIfNeeded but never creates a row; with no instances only the
        /// template gets the command.
        /// </summary>
        public BaseCommand AddCommand(Method method, CommandType type)
        {
            var newCommand = CycleTemplate.AddCommand(method, type, AssayStepType, true);

            foreach (var cycleRun in CycleRunCollection.CycleInstanceList)
            {
                cycleRun.CycleDataRow.AddCommand(newCommand, ChannelSelections);
            }

            return newCommand;
        }

        /// <summary>
        /// The template and every row get the command at the same index, keeping their orders
        /// aligned.
        /// </summary>
        public void AddCommandAtPosition(BaseCommand command, int position, bool updateCommandNameIdentifiers)
        {
            CycleTemplate.AddCommandAtPosition(command, position, updateCommandNameIdentifiers);

            foreach (var cycleRun in CycleRunCollection.CycleInstanceList)
            {
                cycleRun.CycleDataRow.AddCommand(command, ChannelSelections, position);
            }
        }

        /// <summary>
        /// Removes from the template and then from each own row; the merged list is not touched
        /// until it is rebuilt.
        /// </summary>
        public void RemoveCommand(BaseCommand command, bool updateCommandNameIdentifiers)
        {
            CycleTemplate.RemoveCommand(command, updateCommandNameIdentifiers);

            foreach (var cycleRun in CycleRunCollection.CycleInstanceList)
            {
                cycleRun.CycleDataRow.RemoveCommand(command);
            }
        }

        /// <summary>
        /// The indexes are applied unchanged to the template and each row, so they must already
        /// agree in order.
        /// </summary>
        public void MoveCommand(int oldIndex, int newIndex, bool updateCommandNameIdentifiers)
        {
            CycleTemplate.MoveCommand(oldIndex, newIndex, updateCommandNameIdentifiers);

            foreach (var cycleRun in CycleRunCollection.CycleInstanceList)
            {
                cycleRun.CycleDataRow.MoveCommand(oldIndex, newIndex);
            }
        }

        /// <summary>
        /// Works on the merged list, which holds this step's instances and the copies of its
        /// children's, not on CycleRunCollection alone.
        /// </summary>
        public void ResetPositioning()
        {
            // Reset all cycles
            foreach (var instance in TotalCycleRunCollection)
            {
                instance.CycleDataRow.ResetPositioning(false);
            }
        }


        /// <summary>
        /// Clone an assay step.
        /// </summary>
        /// <param name="assayStepList">Extra parameter needed to get the new unique nameIdentifier</param>
        /// <returns>the clone</returns>
        public AssayStep Clone(AssayStepCollection assayStepList)
        {
            var clone = (AssayStep)MemberwiseClone();
            string newName;
            // Assigning NameIdentifier on the clone runs its UpdateId, so the clone's Id differs
            // from this step's.
            clone.NameIdentifier = IdHandler.GenerateAssayStepIndex(assayStepList, clone.AssayStepType, out newName);
            clone.Name = newName; // Generate name from AssayStepType and NameIdentifier
            clone.CycleTemplate = (CycleTemplate) CycleTemplate.Clone();
            clone.ChildSteps = new AssayStepCollection();
            clone.CycleRunCollection =
                new AssayStepCycleRunCollection(); // Create a new instance. We don't want to clone all cycles with all positionings, the user can just do that manually themselves afterwards.
            clone.TotalCycleRunCollection = new AssayStepCycleRunCollection();
            return clone;
        }

        /// <summary>
        /// InstanceId is one past the highest existing one, or 0 for the first: existing ids 0, 1
        /// and 4 give 5. The row is built from the current template, so it already holds every
        /// current command.
        /// </summary>
        public CycleInstance AddCycleDataRow()
        {
            var cycleDataRow = new CycleDataRow(CycleTemplate, ChannelSelections);
            var cycleRun = new CycleInstance(cycleDataRow, Id, CycleRunCollection.Any() ? CycleRunCollection.Max(c => c.InstanceId) + 1 : 0);
            cycleDataRow.CycleInstances = new List<CycleInstance> {cycleRun};
            CycleRunCollection.AddCycleInstance(cycleRun);

            return cycleRun;
        }

        public void RemoveCycleDataRow(CycleDataRow cycleDataRow)
        {
            // ToList copies the matches first, so removing them does not alter the list being
            // enumerated.
            foreach (var cycleRun in CycleRunCollection.CycleInstanceList.Where(x => x.CycleDataRow == cycleDataRow).ToList())
            {
                CycleRunCollection.RemoveCycleInstance(cycleRun);
            }
        }

        /// <summary>
        /// Iterates over a copy for the same reason; the template and its commands are kept.
        /// </summary>
        public void RemoveAllCycles()
        {
            foreach (var cycleRun in CycleRunCollection.CycleInstanceList.ToList())
            {
                CycleRunCollection.RemoveCycleInstance(cycleRun);
            }
        }


        /// <summary>
        /// Releases nothing; Dispose(bool) only records that it has run.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                _disposed = true;
            }
        }

        /// <summary>
        /// Merges this assay step and all child steps into one list.
        /// </summary>
        public void BuildTotalCycleList(bool forceRebuildOfTotalCycleCollection)
        {
            List<string> stepOrder =
                CycleRunCollection.CycleInstanceList.Select(cycleInstance => cycleInstance.AssayStepId).ToList();

            var withInSettings = new List<WithInSetting>();
            foreach (var childStep in ChildSteps)
            {
                var item = new WithInSetting
                {
                    RecurrenceType = childStep.RecurrenceType,
                    Every = childStep.Every,
                    Distribute = childStep.Distribute,
                    First = childStep.First,
                    Last = childStep.Last,
                    Id = childStep.Id
                };
                withInSettings.Add(item);
            }

            var nameIds = WithInHelper.GenerateCycleOrder(stepOrder, withInSettings);

            // New temporary list
            var newCollection = new AssayStepCycleRunCollection();

            var existingCycleInstanceCounter = 0;
            foreach (var assayStepId in nameIds)
            {
                // Add this step
                if (Id == assayStepId)
                {
                    newCollection.CycleInstanceList.Add(CycleRunCollection.CycleInstanceList[existingCycleInstanceCounter]);
                    existingCycleInstanceCounter++;
                    continue;
                }

                // Add the child
                // Find child step which matches
                var step = ChildSteps.First(x => x.Id == assayStepId);

                // Add cycle instances
                foreach (var cycleInstance in step.CycleRunCollection.CycleInstanceList)
                {
                    var newDataRow = CopyChildInstanceForWhithIn(step, cycleInstance);
                    newCollection.AddCycleInstance(newDataRow);
                }
            }
            
            // Unless forced, the old merged list is kept when its structure is unchanged, so
            // positions already entered in it are not replaced by fresh copies.
            if (forceRebuildOfTotalCycleCollection|| AnyChangesInGeneratedTotalCycleRunCollection(TotalCycleRunCollection, newCollection))
            {
                TotalCycleRunCollection = newCollection;
            }
        }

        /// <summary>
        /// Compares structure only: instance count, each instance's AssayStepId, command count,
        /// command UniqueId and position row count. Two lists whose only difference is a channel
        /// value count as unchanged.
        /// </summary>
        private static bool AnyChangesInGeneratedTotalCycleRunCollection(AssayStepCycleRunCollection originalCollection,
            AssayStepCycleRunCollection newCollection)
        {
            // cleared for some reason
            if (newCollection.Count() != originalCollection.Count()) return true;

            int cycleInstanceCounter = 0;
            foreach (var originalCycle in originalCollection)
            {
                // Indexing is safe because the counts were found equal above.
                CycleInstance newCyclusInstance = newCollection.CycleInstanceList[cycleInstanceCounter];
                cycleInstanceCounter++;

                if (newCyclusInstance.AssayStepId != originalCycle.AssayStepId) return true;

                // commands removed or added
                if (newCyclusInstance.CycleDataRow.TotalCommandCycleDataList().Count() !=
                    originalCycle.CycleDataRow.TotalCommandCycleDataList().Count()) return true;

                int commandCounter = 0;
                foreach (var originalCommandData in originalCycle.CycleDataRow.TotalCommandCycleDataList())
                {
                    CommandCycleData newCommandCycleData =
                        newCyclusInstance.CycleDataRow.TotalCommandCycleDataList()[commandCounter];
                    commandCounter++;

                    // command removed or changed
                    if (newCommandCycleData.Command.UniqueId != originalCommandData.Command.UniqueId) return true;

                    // rows added or removed
                    if (newCommandCycleData.PositionRows.Count != originalCommandData.PositionRows.Count) return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Builds a fresh row from the child's template and the parent's ChannelSelections, clears
        /// its default command data and refills it from the child instance. The copy keeps the
        /// child's Id and InstanceId.
        /// </summary>
        private CycleInstance CopyChildInstanceForWhithIn(AssayStep childStep, CycleInstance childCycleInstance)
        {
            CycleInstance NewCycleInstance = new CycleInstance(
                new CycleDataRow(childStep.CycleTemplate, ChannelSelections), childStep.Id,
                childCycleInstance.InstanceId);
            NewCycleInstance.CycleDataRow.ClearCommandCycleDataList();

            foreach (var childCycleCommands in childCycleInstance.CycleDataRow.TotalCommandCycleDataList())
            {
                var newCycleCommands = new CommandCycleData(childCycleCommands.Command);
                foreach (var childPositionRow in childCycleCommands.PositionRows)
                {
                    var newPositionRow = new CommandPositionRowMapped(childPositionRow);

                    // Both the copy and the child's own row are unlocked; the second assignment
                    // changes the child's data, not only the copy.
                    newPositionRow.PositionLocked = false;
                    childPositionRow.PositionLocked = false;
                    foreach (var channel in childPositionRow.Channels)
                    {
                        // Variables will have the wrong solution name for new cycle so set those to null. They will be populated in the run composer
                        newPositionRow.Channels.Add(new CommandChannelCycleDataMapped(channel, null));
                    }

                    newCycleCommands.PositionRows.Add(newPositionRow);
                }

                NewCycleInstance.CycleDataRow.AddToCommandCycleDataList(newCycleCommands);
            }

            return NewCycleInstance;
        }

        /// <summary>
        /// Children are updated first, then this step's own instances; the merged list is not
        /// visited directly.
        /// </summary>
        public void SetIsChannelUsed(int channelNumber, bool value, string runningBuffer)
        {
            ChildSteps.SetIsChannelUsed(channelNumber, value, runningBuffer);

            foreach (var instance in CycleRunCollection)
            {
                foreach (var command in instance.CycleDataRow.TotalCommandCycleDataList())
                {
                    command.SetIsChannelUsed(channelNumber, value, runningBuffer);
                }
            }
        }

        /// <summary>
        /// Same order as SetIsChannelUsed: children, then each command cycle data of the own
        /// instances.
        /// </summary>
        public virtual void RefreshCycleInstances(List<ChannelSelection> channelSelections)
        {
            ChildSteps.RefreshCycleInstances(channelSelections);

            foreach (var instance in CycleRunCollection)
            {
                foreach (var command in instance.CycleDataRow.TotalCommandCycleDataList())
                {
                    command.Refresh(channelSelections);
                }
            }
        }

        /// <summary>
        /// Display text for each type; a value outside these cases throws ArgumentException.
        /// </summary>
        public static string TypeToString(AssayStepType type)
        {
            switch (type)
            {
                case AssayStepType.Conditioning:
                    return "Conditioning";
                case AssayStepType.RmaxControl:
                    return "Rmax control";
                case AssayStepType.Analysis:
                    return "Analysis";
                case AssayStepType.SolventCorrection:
                    return "Solvent correction";
                case AssayStepType.Startup:
                    return "Startup";
                case AssayStepType.General:
                    return "General";
                case AssayStepType.Immobilization:
                    return "Immobilization";
                case AssayStepType.Calibration:
                    return "Calibration";
                case AssayStepType.ChannelNormalization:
                    return "Channel normalization";
                default:
                    throw new ArgumentException("Unrecognized type.", nameof(type));
            }
        }
    }
}
