using System;
using System.Collections.Generic;
using Solrato.Platform20.Control.MethodRun.EventArgs;
using Solrato.Platform20.Control.MethodRun.Exceptions;

namespace Solrato.Platform20.Control.MethodRun.Metadata
{
    /// <summary>
    /// Holds method information for one injection. Each injection has a unique index, the Index 
    /// property, which can be used as a key in the Items collection of this injection event.
    /// </summary>
    /// <remarks>
    /// The proper corrected time values are available only at the Finish event. (The fact of having 
    /// them here is an unfortunate complication - it makes the threading less simple than it would 
    /// otherwise be and changes the constructor and does other things.)
    /// </remarks>
    public class InjectionData : MetadataCollection
    {
        /// <summary>
        /// Offset from the instrument clock to the corrected clock. It is null until
        /// CorrectStartTime runs, and its presence is what IsTimeCorrected reports.
        /// </summary>
        private float? _timeCorrection;
        private readonly ClientDataSlot _clientDataSlot = new ClientDataSlot();
        private readonly bool _enableTimeCorrection;
        private float? _uncorrectedStopTime;
        private float? _uncorrectedDissociationEndTime;

        internal ClientDataSlot ClientInjectionDataSlot
        {
            get
            {
                return _clientDataSlot;
            }
        }

        internal bool IsTimeCorrected
        {
            get
            {
                return _timeCorrection.HasValue;
            }
        }

        internal bool IsFinished { get; private set; }

        /// <summary>
        /// The time, in seconds, that this injection was reported to begin
        /// </summary>
        public float StartTime { get; private set; }

        /// <summary>
        /// The time in seconds that the injection finished.  Not sure why it's
        /// nullable, but it is.
        /// </summary>
        public float? StopTime { get; private set; }

        /// <summary>
        /// The inject stop time as specified by the instrument, that will be used to correct 
        /// the stop time if defined.
        /// </summary>
        internal float? UncorrectedStopTime
        {
            get
            {
                return _uncorrectedStopTime;
            }
            // When the correction is already known, the corrected StopTime is recomputed at once.
            // Otherwise CorrectStartTime applies it later.
            set
            {
                _uncorrectedStopTime = value;
                if (IsTimeCorrected)
                {
                    CorrectStopTime();
                }
            }
        }

        internal bool IsInjectStopTimeDefined()
        {
            return _uncorrectedStopTime.HasValue;
        }

        /// <summary>
        /// The time, in seconds that this injection actually stopped being dissociated
        /// (some sort of strange complicated flow calculation)
        /// </summary>
        public float? DissociationEndTime { get; internal set; }

        /// <summary>
        /// The inject dissociation end time as specified by the instrument, that will be used to 
        /// correct the dissociation end time if defined.
        /// </summary>
        internal float? UncorrectedDissociationTime
        {
            get
            {
                return _uncorrectedDissociationEndTime;
            }
            set
            {
                _uncorrectedDissociationEndTime = value;
                if (IsTimeCorrected)
                {
                    CorrectDissociationEndTime();
                }
            }
        }

        internal bool IsInjectDissociationEndTimeDefined()
        {
            return _uncorrectedDissociationEndTime.HasValue;
        }

        /// <summary>
        /// The time, in seconds, that this injection APPEARS TO FINISH STREAMING.
        /// import only if StopTime.HasValue == false
        /// </summary>
        /// <returns>
        /// Returns DissociationEndTime if it is defined. Otherwise returns UncorrectedDissociationTime if it is defined,
        /// otherwise returns StopTime if it is defined, otherwise returns UncorrectedStopTime if it is defined, 
        /// Otherwise it returns StartTime.
        /// </returns>
        public float ReadyTime
        {
            // Fallback chain for the latest known time. Corrected values are preferred over
            // uncorrected ones.
            get
            {
                if (DissociationEndTime.HasValue)
                {
                    return DissociationEndTime.GetValueOrDefault();
                }
                if (UncorrectedDissociationTime.HasValue)
                {
                    return UncorrectedDissociationTime.GetValueOrDefault();
                }
                if (StopTime.HasValue)
                {
                    return StopTime.GetValueOrDefault();
                }
                if (UncorrectedStopTime.HasValue)
                {
                    return UncorrectedStopTime.GetValueOrDefault();
                }
                return StartTime;
            }
        }

        /// <summary>
        /// Flow rate of injection
        /// </summary>
        public float Flow { get; private set; }

        /// <summary>
        /// Contents of position field from inject command
        /// </summary>
        public string Position { get; internal set; }

        /// <summary>
        /// Index of inject command - used as a unique key, since Start + Stop aren't sufficient
        /// (e.g., multi-cycle injections)
        /// </summary>
        public int InjectionCommandIndex { get; private set; }

        public MethodRunInjectType InjectType { get; private set; }

        /// <summary>
        /// The concentration value for this injection
        /// </summary>
        public float? Concentration { get; internal set; }

        /// <summary>
        /// The unit of measure of the concentration value
        /// </summary>
        public MethodRunConcentrationUnit ConcentrationUnit { get; internal set; }

        /// <summary>
        /// The presence of this flag indicates that this value overrides assay settings
        /// </summary>
        public bool IsConcentrationLocked { get; internal set; }

        /// <summary>
        /// The presence of this flag indicates that this value has not been consumed yet.
        /// </summary>
        public bool IsConcentrationUsed { get; internal set; }

        /// <summary>
        /// The dilution value for this injection
        /// </summary>
        public float? Dilution { get; internal set; }

        /// <summary>
        /// The presence of this flag indicates that this value overrides assay settings
        /// </summary>
        public bool IsDilutionLocked { get; internal set; }
        
        /// <summary>
        /// The presence of this flag indicates that this value has not been consumed yet.
        /// </summary>
        public bool IsDilutionUsed { get; internal set; }
        
        /// <summary>
        /// The planned time interval for the contacts
        /// </summary>
        public int? ContactTime { get; internal set; }

        /// <summary>
        /// The planned dissociation time
        /// </summary>
        public int? DissociationTime { get; internal set; }

        /// <summary>
        /// Fraction to mix with
        /// </summary>
        public int? MixFraction { get; internal set; }

        /// <summary>
        /// The name of the solution to mix with
        /// </summary>
        public string MixSolution { get; internal set; }

        /// <summary>
        /// The presence of this flag indicates that this value overrides assay settings
        /// </summary>
        public bool IsMixSolutionLocked { get; internal set; }

        /// <summary>
        /// The molecular weight, in Daltons
        /// </summary>
        public float? MolecularWeight { get; internal set; }

        /// <summary>
        /// The presence of true indicates that this value overrides assay settings
        /// </summary>
        public bool IsMolecularWeightLocked { get; internal set; }

        /// <summary>
        /// The presence of this flag indicates that this value has not been consumed yet.
        /// </summary>
        public bool IsMolecularWeightUsed { get; internal set; }
        
        /// <summary>
        /// The id of the vial/well
        /// </summary>
        public string PlateId { get; internal set; }

        /// <summary>
        /// The type of control that is being performed
        /// </summary>
        public MethodRunInjectionControlType ControlType { get; internal set; }
        
        /// <summary>
        /// The presence of true indicates that this value overrides assay settings
        /// </summary>
        public bool IsControlTypeLocked { get; internal set; }

        /// <summary>
        /// The solution that is being injected
        /// </summary>
        public string Solution { get; internal set; }
        
        /// <summary>
        /// The presence of true indicates that this value overrides assay settings
        /// </summary>
        public bool IsSolutionLocked { get; internal set; }

        /// <summary>
        /// The presence of true indicates that this injection was paused, resumed or stopped manually
        /// </summary>
        public bool IsPausedResumedOrStopped { get; set; }

        /// <summary>
        /// Represents the validity of metadata set in this injection.
        /// </summary>
        public MethodRunWarnings Warnings { get; internal set; }

        internal static MethodRunInjectType ConvertStringToMethodRunInjectType(string text)
        {
            MethodRunInjectType injectType;
            // The lookup ignores case. Unknown names, including ones that differ only by a missing
            // underscore, map to None.
            if (!MethodRunInjectTypeMap.TryGetValue(text, out injectType))
            {
                return MethodRunInjectType.None;
            }
            return injectType;
        }

        private static readonly Dictionary<string, MethodRunInjectType> MethodRunInjectTypeMap = new Dictionary<string, MethodRunInjectType>(StringComparer.OrdinalIgnoreCase)
        {
            { "Capture", MethodRunInjectType.Capture }, 
            { "Analyte", MethodRunInjectType.Analyte }, 
            { "Enhancement", MethodRunInjectType.Enhancement }, 
            { "Regeneration", MethodRunInjectType.Regeneration }, 
            { "SingleCycleKinetics", MethodRunInjectType.SingleCycleKinetics }, 
            { "SolventCorrectionClassic", MethodRunInjectType.SolventCorrectionClassic }, 
            { "SolventCorrectionStepwise", MethodRunInjectType.SolventCorrectionStepwise }, 
            { "Aba", MethodRunInjectType.Aba }, 
            { "Dual", MethodRunInjectType.Dual }, 
            { "Wash", MethodRunInjectType.Wash }, 
            { "CarryoverControl", MethodRunInjectType.CarryOverControl }, 
            { "General", MethodRunInjectType.General }, 
            { "Ligand", MethodRunInjectType.Ligand }, 
            { "Poly", MethodRunInjectType.Poly }, 
            { "InjectAndElute", MethodRunInjectType.InjectAndElute }, 
            { "IaE_Transfer", MethodRunInjectType.IaETransfer }, 
            { "IaE_Wash", MethodRunInjectType.IaEWash }, 
            { "IaE_Incubate", MethodRunInjectType.IaEIncubation }, 
            { "IaE_Deposit", MethodRunInjectType.IaEDeposition },
        };

        /// <summary>
        /// Correction is pending until CorrectStartTime is called, even when enableTimeCorrection
        /// is false. Before that, StartTime is uncorrected.
        /// </summary>
        public InjectionData(bool enableTimeCorrection, float flowRate, float startTime, int injectCommandIndex, MethodRunInjectType injectType)
        {
            IsFinished = false;
            Flow = flowRate;
            _enableTimeCorrection = enableTimeCorrection;
            StartTime = startTime;

            InjectionCommandIndex = injectCommandIndex;
            InjectType = injectType;
            Concentration = null;
            ContactTime = null;
            DissociationTime = null;
            MixFraction = null;
            MixSolution = null;
            MolecularWeight = null;
            PlateId = null;
            ControlType = MethodRunInjectionControlType.None;
            Solution = null;
            IsPausedResumedOrStopped = false;
            Warnings = MethodRunWarnings.None;
            ConcentrationUnit = MethodRunConcentrationUnit.None;
        }

        /// <summary>
        /// Corrects and sets StartTime, StopTime, UncorrectedDissociationEndTime, ReadyTime and stores the _correctionTime. 
        /// Does not set anything if the ended has already been called, therefore the response listener has to be chosen carefully.
        /// The input parameters should never be negative (since it shouldn't happen under normal circumstances).
        /// </summary>
        internal void CorrectStartTime(float uncorrectedStartTime, float correctedStartTime)
        {
            // Only the first call has any effect. Later calls keep the first offset.
            if (IsTimeCorrected)
            {
                return;
            }
            if (_enableTimeCorrection)
            {
                // For example, with uncorrected 100 and corrected 102.5 the offset is 2.5. An
                // uncorrected stop time of 160 then becomes 162.5.
                _timeCorrection = correctedStartTime - uncorrectedStartTime;
                StartTime = correctedStartTime;
            }
            else
            {
                // If time correction is disabled, the times are still guaranteed to be absolute. Here we store the offset as zero.
                // Therefore, the parser shouldn't use slots that isn't ended.
                _timeCorrection = 0f;
                StartTime = uncorrectedStartTime;
            }

            // Stop and dissociation times set before the correction was known are corrected now.
            // Ones set later are corrected by their own setters.
            if (IsInjectStopTimeDefined())
            {
                CorrectStopTime();
            }
            if (IsInjectDissociationEndTimeDefined())
            {
                CorrectDissociationEndTime();
            }
        }

        private void CorrectStopTime()
        {
            // Lifted addition makes this null when either operand is null. The ?? then turns that
            // into 0 rather than leaving the value null.
            StopTime = _uncorrectedStopTime + _timeCorrection ?? default(float);
        }

        private void CorrectDissociationEndTime()
        {
            DissociationEndTime = _uncorrectedDissociationEndTime + _timeCorrection ?? default(float);
        }

        /// <summary>
        /// Update the ReadyTime and StopTime fields and sets IsFinished to true.
        /// </summary>
        /// <param name="endTime"> The time, in seconds, that this injection actually finished dissociating.
        /// It's generally a little later than the InjectionEnded() message. </param>
        internal void Finalize(float endTime)
        {
            if (IsFinished)
            {
                throw new RuntimeException("InjectionData has already been finalized - " + ToString());
            }

            if (StopTime == null)
            {
                StopTime = endTime;
            }
            if ((DissociationEndTime != null) && ((DissociationEndTime < StopTime) & (DissociationEndTime != null && StopTime != null)))
            {
                DissociationEndTime = StopTime;
            }
            IsFinished = true;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public override string ToString()
        {
            var returnedStringBuilder = new System.Text.StringBuilder();

            if (!IsFinished)
            {
                returnedStringBuilder.Append("(not ready): ");
            }
            returnedStringBuilder.Append("Index=");
            returnedStringBuilder.Append(InjectionCommandIndex);
            returnedStringBuilder.Append(", StartTime=");
            returnedStringBuilder.Append(StartTime);
            if (!IsTimeCorrected)
            {
                returnedStringBuilder.Append("(uncorrected)");
            }
            if (StopTime == null && _uncorrectedStopTime != null)
            {
                returnedStringBuilder.Append(", UncorrectedStopTime=");
                returnedStringBuilder.Append(_uncorrectedStopTime);
            }
            if (StopTime != null)
            {
                returnedStringBuilder.Append(", StopTime=");
                returnedStringBuilder.Append(StopTime);
            }
            if (DissociationEndTime == null && _uncorrectedDissociationEndTime != null)
            {
                returnedStringBuilder.Append(", UncorrectedDissociationEndTime=");
                returnedStringBuilder.Append(_uncorrectedDissociationEndTime);
            }
            if (DissociationEndTime != null)
            {
                returnedStringBuilder.Append(", DissEndTime=");
                returnedStringBuilder.Append(DissociationEndTime);
            }
            returnedStringBuilder.Append(", ReadyTime=");
            returnedStringBuilder.Append(ReadyTime);
            returnedStringBuilder.Append(", Flow=");
            returnedStringBuilder.Append(Flow);
            if (Position != null)
            {
                returnedStringBuilder.Append(", Position=");
                returnedStringBuilder.Append(Position);
            }
            returnedStringBuilder.Append(", InjectType=");
            returnedStringBuilder.Append(InjectType);
            if (Concentration != null)
            {
                returnedStringBuilder.Append(", Concentration=");
                returnedStringBuilder.Append((Concentration ?? 0d).ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
                if (IsConcentrationLocked)
                {
                    returnedStringBuilder.Append('^');
                }
            }
            if (Dilution != null)
            {
                returnedStringBuilder.Append(", Dilution=");
                returnedStringBuilder.Append((Dilution ?? 0d).ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
                if (IsDilutionLocked)
                {
                    returnedStringBuilder.Append('^');
                }
            }
            if (ContactTime != null)
            {
                returnedStringBuilder.Append(", ContactTime=");
                returnedStringBuilder.Append(ContactTime);
            }
            if (DissociationTime != null)
            {
                returnedStringBuilder.Append(", DissTime=");
                returnedStringBuilder.Append(DissociationTime);
            }
            if (MixSolution != null)
            {
                returnedStringBuilder.Append(", MixSolution=");
                returnedStringBuilder.Append(MixSolution);
                if (IsMixSolutionLocked)
                {
                    returnedStringBuilder.Append('^');
                }
            }
            if (MixFraction != null)
            {
                returnedStringBuilder.Append(", MixFraction=");
                returnedStringBuilder.Append(MixFraction);
            }
            if (MolecularWeight != null)
            {
                returnedStringBuilder.Append(", MolecularWeight=");
                returnedStringBuilder.Append((MolecularWeight ?? 0d).ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
                if (IsMolecularWeightLocked)
                {
                    returnedStringBuilder.Append('^');
                }
            }
            if (PlateId != null)
            {
                returnedStringBuilder.Append(", PlateId=");
                returnedStringBuilder.Append(PlateId);
            }
            if (ControlType != MethodRunInjectionControlType.None)
            {
                returnedStringBuilder.Append(", ControlType=");
                returnedStringBuilder.Append(ControlType);
                if (IsControlTypeLocked)
                {
                    returnedStringBuilder.Append('^');
                }
            }
            if (Solution != null)
            {
                returnedStringBuilder.Append(", Solution=");
                returnedStringBuilder.Append(Solution);
                if (IsSolutionLocked)
                {
                    returnedStringBuilder.Append('^');
                }
            }
            if (IsPausedResumedOrStopped)
            {
                returnedStringBuilder.Append(", PauseResumeStopped=true");
            }

            // Extra metadata comes after the fixed fields. Its order follows the dictionary,
            // unlike the sorted output of the base ToString.
            foreach (var item in Items.Values)
            {
                returnedStringBuilder.Append(", ");
                returnedStringBuilder.Append(item.ToString());
                if (item.IsLocked)
                {
                    returnedStringBuilder.Append('^');
                }
            }

            return returnedStringBuilder.ToString();
        }
    }
}
