/*
 * Recognizes an inject-and-elute run in a cycle's event log and turns it into injections.
 * ProcessEventLogItems first collects the run from a given index. The run must open with a
 * transfer start, then follows a transfer pair and repeated inject, wash, incubation and recover
 * pairs. If a complete run is found, AddInjections reads the injection's app data once and adds
 * one transfer plus four injections per repeat. The returned index lets the caller resume after
 * the run, or stay put when none matched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Import.Parsers;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.Import.Processor
{
    internal static class InjectAndEluteInjectionCreator
    {
        /// <summary>
        /// Event ids of start and ready events; each step of the run is one such pair, and an
        /// injection spans from its start event to its ready event.
        /// </summary>
        private const int TransferStart = 38;
        private const int TransferReady = 39;
        private const int InjectStart = 33;
        private const int InjectReady = 34;
        private const int RecoverStart = 56;
        private const int RecoverReady = 57;
        private const int WashStart = 78;
        private const int WashReady = 79;
        private const int IncubationStart = 105;
        private const int IncubationReady = 106;

        /// <summary>
        /// Order in which events are matched; after RecoverReady the scan wraps to InjectStart, so
        /// the transfer pair occurs only once.
        /// </summary>
        private static readonly IReadOnlyList<int> ExpectedEventIds = new[] { TransferStart, TransferReady, InjectStart, InjectReady, WashStart, WashReady, IncubationStart, IncubationReady, RecoverStart, RecoverReady };

        /// <summary>
        /// An out-of-order event from this list ends the scan; wash events and all other ids that
        /// arrive out of order are skipped instead.
        /// </summary>
        private static readonly IReadOnlyList<int> BreakingEventIds = new[] { TransferStart, TransferReady, InjectStart, InjectReady, IncubationStart, IncubationReady, RecoverStart, RecoverReady };

        private static readonly IList<InjectionType> InjectAndEluteInjectionTypes = new List<InjectionType>(new[] { InjectionType.Transfer, InjectionType.Inject, InjectionType.Wash, InjectionType.Incubation, InjectionType.Recover });

        /// <summary>
        /// True for the five step types this class creates.
        /// </summary>
        public static bool IsInjectAndEluteInjectionType(this InjectionType injectType)
        {
            return InjectAndEluteInjectionTypes.Contains(injectType);
        }

        /// <summary>
        /// Returns startEventLogItemIndex unchanged when no complete run starts there; otherwise
        /// returns the index just past the last recover ready event used.
        /// </summary>
        public static int ProcessEventLogItems(CycleAppData cycleAppData, InjectionCollection injections, IReadOnlyList<BlrFileEventLogItem> eventLogItems, int startEventLogItemIndex, ConcentrationUnitType concentrationUnit)
        {
            var (injectAndEluteEventLogItems, nextEventLogItemIndex) = GetInjectAndEluteEventLogItems(eventLogItems, startEventLogItemIndex);
            if (injectAndEluteEventLogItems.Any())
            {
                AddInjections(injectAndEluteEventLogItems, cycleAppData, injections);
            }

            return nextEventLogItemIndex;
        }

        private static void AddInjections(IReadOnlyList<BlrFileEventLogItem> injectAndEluteEventLogItems, CycleAppData cycleAppData, InjectionCollection injections)
        {
            // Items are laid out as a transfer pair at 0 and 1, then blocks of eight: inject,
            // wash, incubation and recover pairs.
            var eventLogItemIndex = 2;

            // The first inject start item, at index 2, supplies the injection argument, the flow
            // (0 when absent) and the position list for every injection of the run, and its
            // argument name selects the app data.
            var transferEventLogItem = injectAndEluteEventLogItems[eventLogItemIndex];
            var transferArgument = new InjectionArgument(injectAndEluteEventLogItems[eventLogItemIndex].GetValue('i'));
            var flow = transferEventLogItem.GetFloatValue('f') ?? 0.0;
            var positionsCsv = transferEventLogItem.GetValue('p') ?? string.Empty;
            var depositionSolution = cycleAppData.GetTextValue(AppDataVariableType.InjectAndEluteDepositionSolution, transferArgument.Name);
            var volume = cycleAppData.GetTextValue(AppDataVariableType.InjectAndEluteDepositionVolume, transferArgument.Name);
            var analyteSolution = cycleAppData.GetTextValue(AppDataVariableType.InjectAndEluteAnalyteSolution, transferArgument.Name);
            var washSolution = cycleAppData.GetTextValue(AppDataVariableType.InjectAndEluteWashSolution, transferArgument.Name);
            var recoverySolution = cycleAppData.GetTextValue(AppDataVariableType.InjectAndEluteEluentSolution, transferArgument.Name);
            var incubationTime = cycleAppData.GetNumericValue(AppDataVariableType.InjectAndEluteIncubationTime, transferArgument.Name);
            var contactTime = cycleAppData.GetNumericValue(AppDataVariableType.ContactTime, transferArgument.Name);
            var depositionPosition = cycleAppData.GetTextValue(AppDataVariableType.InjectAndEluteDepositionPosition, transferArgument.Name);
            var recoverPosition = cycleAppData.GetTextValue(AppDataVariableType.InjectAndEluteEluentPosition, transferArgument.Name);
            var washPosition = cycleAppData.GetTextValue(AppDataVariableType.InjectAndEluteWashPosition, transferArgument.Name);

            AddInjection(injections, injectAndEluteEventLogItems[0], transferArgument, injectAndEluteEventLogItems[1].EventTimeInSeconds, InjectionType.Transfer, depositionSolution, ControlType.None, null, depositionPosition, flow, volume);
            // The collected run ends at a recover ready and matches events strictly in order, so
            // it holds 2 + 8k items; for 18 items, (18 - 2) / 8 gives 2 repeats, whose inject
            // starts sit at 2 and 10.
            var eventItemsLength = injectAndEluteEventLogItems.Count - 2;
            var numberOfCycles = eventItemsLength/8; //4 pair of event items make a cycle
            for (var i = 0; i < numberOfCycles; i++)
            {
                // Only the inject step is marked as a control sample, and only when the collection
                // reports a control sample cycle.
                AddInjection(injections, injectAndEluteEventLogItems[eventLogItemIndex], transferArgument, injectAndEluteEventLogItems[eventLogItemIndex + 1].EventTimeInSeconds, InjectionType.Inject, analyteSolution, injections.IsControlSampleCycle ? ControlType.Sample : ControlType.None, contactTime, positionsCsv, flow, null);
                eventLogItemIndex += 2;
                AddInjection(injections, injectAndEluteEventLogItems[eventLogItemIndex], transferArgument, injectAndEluteEventLogItems[eventLogItemIndex + 1].EventTimeInSeconds, InjectionType.Wash, washSolution, ControlType.None, null, washPosition, flow, null);
                eventLogItemIndex += 2;
                AddInjection(injections, injectAndEluteEventLogItems[eventLogItemIndex], transferArgument, injectAndEluteEventLogItems[eventLogItemIndex + 1].EventTimeInSeconds, InjectionType.Incubation, recoverySolution, ControlType.None, incubationTime, recoverPosition, flow, null);
                eventLogItemIndex += 2;
                AddInjection(injections, injectAndEluteEventLogItems[eventLogItemIndex], transferArgument, injectAndEluteEventLogItems[eventLogItemIndex + 1].EventTimeInSeconds, InjectionType.Recover, analyteSolution, ControlType.None, null, depositionPosition, flow, null);
                eventLogItemIndex += 2;
            }
        }

        private static (IReadOnlyList<BlrFileEventLogItem> injectAndEluteEventLogItems, int nextEventLogItemIndex) GetInjectAndEluteEventLogItems(IReadOnlyList<BlrFileEventLogItem> eventLogItems, int startEventLogItemIndex)
        {
            // Throws if the start index is out of range; any event other than a transfer start
            // means there is no run here.
            if (eventLogItems[startEventLogItemIndex].EventId != TransferStart)
            {
                return (Array.Empty<BlrFileEventLogItem>(), startEventLogItemIndex);
            }

            var items = new List<BlrFileEventLogItem>();
            var indexes = new List<int>();
            var addTransfer = false;
            var addInject = false;

            var expectedIndex = 0;
            for (var index = startEventLogItemIndex; index < eventLogItems.Count; index++)
            {
                var currentItem = eventLogItems[index];
                var expectedEventId = ExpectedEventIds[expectedIndex];
                // A recover ready seen while a recover start is expected gets a synthetic recover
                // start, timed at the earlier of the last kept event and this one, with index -1.
                // The current event is then matched as the ready.
                if (expectedEventId == RecoverStart && currentItem.EventId == RecoverReady)
                {
                    var startTime = Math.Min(items[items.Count - 1].EventTime, currentItem.EventTime); //Recover can start early than the last empty time
                    items.Add(new BlrFileEventLogItem((short)RecoverStart, startTime, string.Empty));
                    indexes.Add(-1);
                    expectedEventId = RecoverReady;
                    expectedIndex += 1;
                }
                if (currentItem.EventId != expectedEventId)
                {
                    if (BreakingEventIds.Contains(currentItem.EventId))
                    {
                        break;
                    }
                    continue;
                }

                var injectType = InjectionType.None;
                // Only the first inject start and the first inject ready must carry an argument
                // whose injection type is Inject; every other kept event must yield None, and a
                // mismatch ends the scan.
                if ((currentItem.EventId == InjectStart && !addTransfer) || (currentItem.EventId == InjectReady && !addInject))
                {
                    injectType = InjectionType.Inject;
                }

                if (currentItem.GetValue('i').GetInjectionType() != injectType)
                {
                    break;
                }

                items.Add(currentItem);
                indexes.Add(index);
                addTransfer |= currentItem.EventId == InjectStart;
                addInject |= currentItem.EventId == InjectReady;

                expectedIndex += 1;
                if (expectedIndex == ExpectedEventIds.Count)
                {
                    expectedIndex = 2;
                }

            }

            // Events kept after the last recover ready form an incomplete repeat and are dropped.
            // The next index comes from the real event, never from a synthetic -1 entry, and
            // without any recover ready the run is rejected.
            var lastRecoverReadyIndex = items.FindLastIndex(item => item.EventId == RecoverReady);
            var retSet = lastRecoverReadyIndex >= 0
                ? (items.Take(lastRecoverReadyIndex + 1).ToArray(), indexes[lastRecoverReadyIndex] + 1)  //Take all after validation but do not include any excess not belonging to inject and elute;
                : (Array.Empty<BlrFileEventLogItem>(), startEventLogItemIndex); //Didn't fit pattern of a complete inject and elute process.
            return (retSet.Item1, retSet.Item2);
        }

        private static void AddInjection(InjectionCollection injections, BlrFileEventLogItem eventLogItem, InjectionArgument injectionArgument, double? stopTime, InjectionType injectionType, string solution,
            ControlType controlType, short? contactTime, string position, double flow, string depositionVolume)
        {
            var inject = new InjectData
            {
                Index = injections.CurrentIndex,
                InjectType = injectionType,
                ControlType = controlType,
                ContactTime = contactTime,
                StartTime = eventLogItem.EventTimeInSeconds,
                StopTime = stopTime,
                Position = position,
                Flow = flow,
                Solution = injectionArgument.Text,
                MixSolution = solution,
            };
            // Only the transfer injection is passed a volume; when it is non-empty, it is stored
            // as DepositionVolume metadata.
            if (!string.IsNullOrEmpty(depositionVolume))
            {
                inject.InjectMetaDataCollection.Add(new InjectMetaData
                {
                    Key = "DepositionVolume",
                    Value = depositionVolume,
                    ValueType = 0
                });
            }

            injections.Add(new Injection(inject, injectionArgument, InjectionPurpose.Normal));
        }
    }
}
