/*
 * Turns one cycle's event log into InjectData records attached to each curve. Create reads the
 * cycle's original title to flag a control-sample cycle and then renames it. It replays the events
 * in sorted order through ProcessEventLogItem, which grows an InjectionCollection: event 33 adds
 * entries, while 34/35 and 37 stamp stop and dissociation-end times on the current one. Finally
 * each curve receives a clone of every injection covering its spot's flow cell, with the curve's
 * metadata applied to the clone.
 */
using System;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Common.Import.Parsers;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.Import.Processor
{
    internal static class InjectionCreator
    {
        public static void Create(Cycle cycle, ApplicationDataValues values, IFallbackProvider fallbackProvider)
        {
            // Must run before the next line overwrites Title; only the exact ordinal "Control
            // sample" marks a control-sample cycle.
            InjectionCollection injections = new InjectionCollection(string.Equals(cycle.Title, "Control sample", StringComparison.Ordinal), fallbackProvider);
            cycle.Title = string.Format(CultureInfo.InvariantCulture, "Cycle {0}", cycle.CycleNumber);
            // Events are wrapped in BlrFileEventLogItem and ordered by its own comparison. Stop
            // and end events are checked against the current entry, so they must come after the
            // event that added it.
            foreach (BlrFileEventLogItem eventLogItem in from e in cycle.CycleEvents
                                                         select new BlrFileEventLogItem(e.EventId, e.EventTime, e.EventParameters) into e
                                                         orderby e
                                                         select e)
            {
                ProcessEventLogItem(values, injections, eventLogItem);
            }

            // Curves are handled only after every event, so each injection has its final flow
            // cells and times before it is cloned.
            foreach (var curve in cycle.Curves)
            {
                CreateCurveInjections(curve, injections);
            }
        }

        private static void ProcessEventLogItem(ApplicationDataValues values, InjectionCollection injections, BlrFileEventLogItem eventLogItem)
        {
            // Only 33, 34, 35 and 37 reach Update at the end; 36 and any other id return early and
            // change nothing.
            switch (eventLogItem.EventId)
            {
                case 33:
                    {
                        var injectionArgument = new InjectionArgument(eventLogItem.GetValue('i'));
                        // A new index starts only when the argument Name differs from the current
                        // entry's. Consecutive 33 events with the same Name therefore share one
                        // Index, and the first event of a cycle always gets index 1.
                        if (injections.IsEmpty || !string.Equals(injections.CurrentInjectionArgument.Name, injectionArgument.Name, StringComparison.Ordinal))
                        {
                            injections.IncreaseCurrentIndex();
                        }

                        var controlType = GetControlType(injections.IsControlSampleCycle, injectionArgument.InjectionType);
                        var purpose = values.GetInjectionPurpose(injectionArgument.Name);

                        // An argument marked as a dual A or B half counts as Dual even when its
                        // name is in neither list.
                        if (purpose == InjectionPurpose.Normal && (injectionArgument.IsDualA || injectionArgument.IsDualB))
                        {
                            purpose = InjectionPurpose.Dual;
                        }

                        // Aba yields two entries with the same Index. The pre-analyte entry is
                        // added first, so the main entry becomes current and the pre-analyte
                        // becomes previous, which UpdateFlowCells relies on.
                        if (purpose == InjectionPurpose.Aba)
                        {
                            AddPreAnalyteInjection(values, injections, eventLogItem, controlType, injectionArgument);
                        }

                        AddInjection(values, injections, eventLogItem, controlType, injectionArgument, purpose);
                        break;
                    }
                case 34:
                case 35:
                    CheckEventLogItem(injections, eventLogItem);
                    injections.CurrentInjectData.StopTime = eventLogItem.EventTimeInSeconds;
                    break;
                case 37:
                    CheckEventLogItem(injections, eventLogItem);
                    injections.CurrentInjectData.DissociationEndTime = eventLogItem.EventTimeInSeconds;
                    break;
                case 36:
                    return;
                default:
                    return;
            }

            // Parameter 'c' supplies the flow-cell list and 'v' the volume used by the
            // contact-time fallback.
            injections.Update(eventLogItem.GetValue('c'), eventLogItem.GetFloatValue('v'));
        }

        private static ControlType GetControlType(bool isControlSampleCycle, InjectionType injectionType)
        {
            // Positive control is set only in control-sample cycles, and only for injection types
            // BlrFileTypeConverter reports as having a control type.
            if (isControlSampleCycle && BlrFileTypeConverter.HasControlType(injectionType))
            {
                return ControlType.PositiveControl;
            }

            return ControlType.None;
        }

        private static void AddPreAnalyteInjection(ApplicationDataValues values, InjectionCollection injections, BlrFileEventLogItem eventLogItem, ControlType controlType, InjectionArgument injectionArgument)
        {
            // A missing sample A contact time becomes 0, so the start equals the event time. For
            // example, an event at 500 s with contact time 60 gives start 440, and stop and ready
            // 500.
            short contactTime = values.SampleAContactTimes.GetNumericValue(injectionArgument.Name) ?? 0;
            var injectData = new InjectData
            {
                Index = injections.CurrentIndex,
                InjectType = InjectionType.Aba,
                ControlType = controlType,
                ContactTime = contactTime,
                StartTime = eventLogItem.EventTimeInSeconds - contactTime,
                StopTime = eventLogItem.EventTimeInSeconds,
                ReadyTime = eventLogItem.EventTimeInSeconds,
                Position = (values.SampleAPositions.GetTextValue(injectionArgument.Name) ?? string.Empty),
                Flow = eventLogItem.GetFloatValue('f') ?? 0.0,
                MixFraction = values.MixFractions.GetNumericValue(injectionArgument.Name),
                Solution = values.SampleANames.GetTextValue(injectionArgument.Name),
                ConcentrationUsed = true,
                MolecularWeightUsed = true,
                DilutionFactorUsed = true
            };

            injections.Add(new Injection(injectData, injectionArgument, InjectionPurpose.Aba));
        }

        private static void AddInjection(ApplicationDataValues values, InjectionCollection injections, BlrFileEventLogItem eventLogItem, ControlType controlType, InjectionArgument injectionArgument, InjectionPurpose injectionPurpose)
        {
            // The dual B half reads ContactTimesB and all others read ContactTimes. A null result
            // may still be filled by the fallback provider during Update.
            short? contactTime = injectionArgument.IsDualB ? values.ContactTimesB.GetNumericValue(injectionArgument.Name) : values.ContactTimes.GetNumericValue(injectionArgument.Name);

            short? dissociationTime;

            // A dual A half never carries a dissociation time.
            if (injectionArgument.IsDualA)
            {
                dissociationTime = null;
            }
            else
            {
                dissociationTime = values.DissociationTimes.GetNumericValue(injectionArgument.Name);
            }

            var injectData = new InjectData
            {
                Index = injections.CurrentIndex,
                InjectType = GetInjectionType(injectionArgument.InjectionType, injectionPurpose),
                ControlType = controlType,
                ContactTime = contactTime,
                DissociationTime = dissociationTime,
                StartTime = eventLogItem.EventTimeInSeconds,
                Position = (eventLogItem.GetValue('p') ?? string.Empty),
                Flow = eventLogItem.GetFloatValue('f') ?? 0.0,
                MixFraction = values.MixFractions.GetNumericValue(injectionArgument.Name),
                Solution = injectionArgument.Text,
                ConcentrationUsed = true,
                MolecularWeightUsed = true,
                DilutionFactorUsed = true
            };

            injections.Add(new Injection(injectData, injectionArgument, injectionPurpose));
        }

        private static InjectionType GetInjectionType(InjectionType initialType, InjectionPurpose purpose)
        {
            switch (purpose)
            {
                case InjectionPurpose.Aba:
                    return InjectionType.Aba;
                case InjectionPurpose.Dual:
                    return InjectionType.Dual;
                default:
                    return initialType;
            }
        }

        private static void CheckEventLogItem(InjectionCollection injections, BlrFileEventLogItem eventLogItem)
        {
            // A stop or end event must carry the same argument text as the current entry; a
            // mismatch, or no entry at all, aborts the import with InvalidEventLog.
            if (injections.IsEmpty || !string.Equals(injections.CurrentInjectionArgument.Text, eventLogItem.GetValue('i'), StringComparison.Ordinal))
            {
                throw new BlrFileImportException(BlrFileImportError.InvalidEventLog);
            }
        }

        private static void CreateCurveInjections(Curve curve, InjectionCollection injections)
        {
            foreach (var injection in injections)
            {
                // A curve without a spot gets no injections; an injection with no flow cells
                // assigned goes to every curve that has a spot.
                if (curve.Spot != null && injection.ContainsFlowCell(curve.Spot.FlowCell))
                {
                    var injectData = injection.CloneInjectData();
                    ApplyCurveMetadata(curve.CurveMetaDataCollection, injectData);
                    curve.InjectDataCollection.Add(injectData);
                }
            }
        }

        private static void ApplyCurveMetadata(System.Collections.Generic.IEnumerable<CurveMetaData> curveMetadataCollection, InjectData injectData)
        {
            var injection = injectData.Solution;
            // A clone without solution text is left as copied, with no metadata applied.
            if (string.IsNullOrEmpty(injection))
            {
                return;
            }

            // Cleared first, so Solution stays null unless a Sample, Solution or matching
            // Solution1/Solution2 key sets it.
            injectData.Solution = null;
            InjectionArgument injectionArgument = new InjectionArgument(injection);
            foreach (var curveMetadata in curveMetadataCollection)
            {
                // Only keys starting with the argument's Prefix are used, and "Sample_1_Ligand" is
                // always skipped.
                if (!curveMetadata.Key.StartsWith(injectionArgument.Prefix, StringComparison.Ordinal) || string.Equals("Sample_1_Ligand", curveMetadata.Key, StringComparison.Ordinal))
                {
                    continue;
                }

                MetadataKey metadataKey = new MetadataKey(curveMetadata.Key.Substring(injectionArgument.Prefix.Length), injectionArgument.Suffix);
                var underscoreIndex = metadataKey.Name.LastIndexOf("_#", StringComparison.Ordinal);
                // When the key Name contains "_#", it applies only if the part from its last "_#"
                // onward equals the argument's Suffix; names without "_#" always apply.
                if (underscoreIndex == -1 || string.Equals(metadataKey.Name.Substring(underscoreIndex), metadataKey.Suffix, StringComparison.Ordinal))
                {
                    ApplyCurveMetadataValue(curveMetadata, metadataKey, injectData, injectionArgument);
                }
            }
        }

        private static void ApplyCurveMetadataValue(CurveMetaData curveMetadata, MetadataKey key, InjectData injectData, InjectionArgument injectionArgument)
        {
            // Branches are tested in order and the first match wins. A dual A half takes its
            // solution from Solution1 and a dual B half from Solution2; the other key is ignored.
            if (key.EqualsAny(new[] { "Sample", "Solution" }))
            {
                injectData.Solution = curveMetadata.Value?.TrimLength(50);
            }
            else if (key.Equals("Solution1") && injectionArgument.IsDualA)
            {
                injectData.Solution = curveMetadata.Value?.TrimLength(50);
            }
            else if (key.Equals("Solution1") && injectionArgument.IsDualB)
            {
                return;
            }
            else if (key.Equals("Solution2") && injectionArgument.IsDualA)
            {
                return;
            }
            else if (key.Equals("Solution2") && injectionArgument.IsDualB)
            {
                injectData.Solution = curveMetadata.Value?.TrimLength(50);
            }
            else if (key.EqualsAny(new[] { "MW", "MW1" }))
            {
                // Unparsable text yields null, which overwrites any value set earlier.
                injectData.MolecularWeight = TryParseFloat(curveMetadata.Value);
            }
            else if (key.EqualsAny(new[] { "Conc", "Conc1" }))
            {
                injectData.Concentration = TryParseFloat(curveMetadata.Value);
            }
            else if (key.Equals("MixSolution"))
            {
                injectData.MixSolution = curveMetadata.Value?.TrimLength(50);
            }
            else if (key.Equals("MixFraction"))
            {
                injectData.MixFraction = TryParseShort(curveMetadata.Value);
            }
            else if (key.Equals("PlateId"))
            {
                injectData.PlateIdentity = curveMetadata.Value;
            }
            else if (key.Equals("Dilution"))
            {
                injectData.DilutionFactor = TryParseFloat(curveMetadata.Value);
            }
            else if (!injectionArgument.IsDualA)
            {
                injectData.InjectMetaDataCollection.Add(new InjectMetaData
                {
                    Key = key.Name?.TrimLength(50),
                    Value = curveMetadata.Value?.TrimLength(100),
                    ValueType = curveMetadata.ValueType
                });
            }
        }

        private static float? TryParseFloat(string s)
        {
            // Invariant culture means "1.5" parses the same on any machine locale; null or
            // malformed text gives null rather than an exception.
            if (!float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var result))
            {
                return null;
            }

            return result;
        }

        private static short? TryParseShort(string s)
        {
            if (!short.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out var result))
            {
                return null;
            }

            return result;
        }
    }
}
