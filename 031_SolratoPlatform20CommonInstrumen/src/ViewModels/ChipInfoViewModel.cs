/*
 * Turns one chip's stored spot data into display strings for a dialog. The constructor takes a
 * ChipInfoModel, keeps its current chip, and at once calls PopulateChipSpots, which asks the model
 * for spot information once. It then reads sixteen entries from it: eight channels, each with two
 * flow-cell entries. Each entry holds an optional spot and an optional last run. The spot supplies
 * ligand, level, molecular weight and immobilization time strings, and the run supplies its name,
 * filling eighty string properties. The dock timestamp is not stored; it is worked out from the
 * chip each time it is read.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using Solrato.Platform20.Common.Instrument.Models;
using Solrato.Platform20.Common.Instrument.Properties;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.Instrument.ViewModels
{
    /// <summary>
    /// ViewModel for ChipInfo
    /// </summary>
    public class ChipInfoViewModel : DialogViewModelBase
    {
        /// <summary>
        /// Gets or sets the selected chip.
        /// </summary>
        /// <value>
        /// The selected chip.
        /// </value>
        public Chip Chip { get; set; }

        /// <summary>
        /// Supplies both the chip and the per-spot data. It must be set before PopulateChipSpots
        /// runs, because that method calls RetrieveSpotInfoFromChip on it with no null check.
        /// </summary>
        public ChipInfoModel ChipInfoModel { get; set; }

        /// <summary>
        /// Passes a resource string to the base dialog class. Everything the view shows is loaded
        /// during construction, so the dialog needs no separate load step.
        /// </summary>
        public ChipInfoViewModel(ChipInfoModel model) : base(Resources.ChipInfoViewModel__ChipInformation)
        {
            // Assigned first because both of the following steps read through this model.
            // Reordering would dereference a null model.
            ChipInfoModel = model;

            // Only ChipInfoDockTimestamp reads Chip. PopulateChipSpots gets all its data through
            // the model instead. Setting Chip later changes the timestamp but none of the spot
            // strings.
            Chip = ChipInfoModel.CurrentChip;

            // Fills the channel properties once. Replacing ChipInfoModel or Chip afterwards leaves
            // them stale unless this method is called again, and a second call overwrites only
            // values whose spot or run is present.
            PopulateChipSpots();           
        }

        public string ChipInfoDockTimestamp
        {
            // Computed on every read, so no value is cached. LocalDateTime converts the stored
            // offset time to the machine's local time. ToString with the current culture uses that
            // culture's general date and long time pattern, so the text differs between regions.
            // Throws if Chip is null.
            get { return Chip.FirstDockDate.LocalDateTime.ToString(CultureInfo.CurrentCulture); }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "Added to Arch backlog")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Added to Arch backlog")]
        public void PopulateChipSpots()
        {
            // Retrieved a single time. All sixteen lookups below read from this one result, so
            // every channel reflects the same snapshot of the chip.
            var chipInformation = ChipInfoModel.RetrieveSpotInfoFromChip();

            // ChipInformation is called with channel numbers 1 through 8 here, and its result is
            // indexed 0 and 1 for flow cells 1 and 2. Each channel's result must hold at least two
            // entries, or the later [1] index throws. Either the spot or the run of an entry may
            // be null; both are checked separately below.
            var firstChannelFlowCell1SpotInfo = chipInformation.ChipInformation(1)[0];
            var spot = firstChannelFlowCell1SpotInfo.ChipSpot;
            var lastRun = firstChannelFlowCell1SpotInfo.Run;

            // When the spot is missing, its four properties are not written at all. On the first
            // call they stay null, not empty strings, so a missing spot and a spot with missing
            // values look different to the view.
            if (spot != null)
            {
                // The shown ligand name is produced by ChipInfoUtilities, which receives both the
                // spot state and the stored LigandName. The text therefore need not equal
                // LigandName.
                Channel1FlowCell1Ligand = ChipInfoUtilities.LigandNameFromChipSpotState(spot.State, spot.LigandName);
                // Formats with one decimal place and a trailing space, using the current culture's
                // decimal separator. For example, 1234.56 becomes "1234.6 " in en-US and "1234,6 "
                // in cultures with a comma separator. The pattern has no group separator, so
                // thousands are not split. A null level becomes an empty string.
                Channel1FlowCell1Level = spot.ImmobilizationLevel == null ? string.Empty : string.Format(CultureInfo.CurrentCulture, "{0:0.0} ", spot.ImmobilizationLevel.Value);
                // ToString is called with no format or culture, so the text is the value type's
                // default representation. Only a null weight is turned into an empty string.
                Channel1FlowCell1MolecularWeight = spot.MolecularWeight == null ? string.Empty : spot.MolecularWeight.ToString();
                // The null-conditional gives null when no immobilization date exists, and ??
                // replaces it with an empty string. A present date gets the same local-time
                // conversion and culture formatting as the dock timestamp.
                Channel1FlowCell1Time = spot.ImmobilizationDate?.LocalDateTime.ToString(CultureInfo.CurrentCulture) ?? string.Empty;
            }

            // The run is handled apart from the spot, so a run name can appear for an entry
            // without spot data, and the reverse. A null run leaves the RunName property
            // unchanged, and a run's own null Name is copied as is.
            if (lastRun != null)
            {
                Channel1FlowCell1RunName = lastRun.Name;
            }

            // Flow cell 2 of channel 1 repeats the steps above. Each block reassigns spot and
            // lastRun before testing them, so a null in one entry can never carry over the
            // previous entry's values.
            var firstChannelFlowCell2SpotInfo = chipInformation.ChipInformation(1)[1];
            spot = firstChannelFlowCell2SpotInfo.ChipSpot;
            lastRun = firstChannelFlowCell2SpotInfo.Run;

            if (spot != null)
            {
                Channel1FlowCell2Ligand = ChipInfoUtilities.LigandNameFromChipSpotState(spot.State, spot.LigandName);
                Channel1FlowCell2Level = spot.ImmobilizationLevel == null ? string.Empty : string.Format(CultureInfo.CurrentCulture, "{0:0.0} ", spot.ImmobilizationLevel.Value);
                Channel1FlowCell2MolecularWeight = spot.MolecularWeight == null ? string.Empty : spot.MolecularWeight.ToString();
                Channel1FlowCell2Time = spot.ImmobilizationDate?.LocalDateTime.ToString(CultureInfo.CurrentCulture) ?? string.Empty;
            }

            if (lastRun != null)
            {
                Channel1FlowCell2RunName = lastRun.Name;
            }

            // Channel 2 starts here. Every block differs only in channel number, index and target
            // properties. A new displayed field must be added to all sixteen blocks and given a
            // matching property below.
            var secondChannelFlowCell1SpotInfo = chipInformation.ChipInformation(2)[0];
            spot = secondChannelFlowCell1SpotInfo.ChipSpot;
            lastRun = secondChannelFlowCell1SpotInfo.Run;

            if (spot != null)
            {
                Channel2FlowCell1Ligand = ChipInfoUtilities.LigandNameFromChipSpotState(spot.State, spot.LigandName);
                Channel2FlowCell1Level = spot.ImmobilizationLevel == null ? string.Empty : string.Format(CultureInfo.CurrentCulture, "{0:0.0} ", spot.ImmobilizationLevel.Value);
                Channel2FlowCell1MolecularWeight = spot.MolecularWeight == null ? string.Empty : spot.MolecularWeight.ToString();
                Channel2FlowCell1Time = spot.ImmobilizationDate?.LocalDateTime.ToString(CultureInfo.CurrentCulture) ?? string.Empty;
            }

            if (lastRun != null)
            {
                Channel2FlowCell1RunName = lastRun.Name;
            }

            var secondChannelFlowCell2SpotInfo = chipInformation.ChipInformation(2)[1];
            spot = secondChannelFlowCell2SpotInfo.ChipSpot;
            lastRun = secondChannelFlowCell2SpotInfo.Run;

            if (spot != null)
            {
                Channel2FlowCell2Ligand = ChipInfoUtilities.LigandNameFromChipSpotState(spot.State, spot.LigandName);
                Channel2FlowCell2Level = spot.ImmobilizationLevel == null ? string.Empty : string.Format(CultureInfo.CurrentCulture, "{0:0.0} ", spot.ImmobilizationLevel.Value);
                Channel2FlowCell2MolecularWeight = spot.MolecularWeight == null ? string.Empty : spot.MolecularWeight.ToString();
                Channel2FlowCell2Time = spot.ImmobilizationDate?.LocalDateTime.ToString(CultureInfo.CurrentCulture) ?? string.Empty;
            }

            if (lastRun != null)
            {
                Channel2FlowCell2RunName = lastRun.Name;
            }

            // Channel 3 calls ChipInformation again for each index rather than storing the list.
            // Both flow cells therefore read from the same retrieved object through two separate
            // calls.
            var thirdChannelFlowCell1SpotInfo = chipInformation.ChipInformation(3)[0];
            spot = thirdChannelFlowCell1SpotInfo.ChipSpot;
            lastRun = thirdChannelFlowCell1SpotInfo.Run;

            if (spot != null)
            {
                Channel3FlowCell1Ligand = ChipInfoUtilities.LigandNameFromChipSpotState(spot.State, spot.LigandName);
                Channel3FlowCell1Level = spot.ImmobilizationLevel == null ? string.Empty : string.Format(CultureInfo.CurrentCulture, "{0:0.0} ", spot.ImmobilizationLevel.Value);
                Channel3FlowCell1MolecularWeight = spot.MolecularWeight == null ? string.Empty : spot.MolecularWeight.ToString();
                Channel3FlowCell1Time = spot.ImmobilizationDate?.LocalDateTime.ToString(CultureInfo.CurrentCulture) ?? string.Empty;
            }

            if (lastRun != null)
            {
                Channel3FlowCell1RunName = lastRun.Name;
            }

            var thirdChannelFlowCell2SpotInfo = chipInformation.ChipInformation(3)[1];
            spot = thirdChannelFlowCell2SpotInfo.ChipSpot;
            lastRun = thirdChannelFlowCell2SpotInfo.Run;

            if (spot != null)
            {
                Channel3FlowCell2Ligand = ChipInfoUtilities.LigandNameFromChipSpotState(spot.State, spot.LigandName);
                Channel3FlowCell2Level = spot.ImmobilizationLevel == null ? string.Empty : string.Format(CultureInfo.CurrentCulture, "{0:0.0} ", spot.ImmobilizationLevel.Value);
                Channel3FlowCell2MolecularWeight = spot.MolecularWeight == null ? string.Empty : spot.MolecularWeight.ToString();
                Channel3FlowCell2Time = spot.ImmobilizationDate?.LocalDateTime.ToString(CultureInfo.CurrentCulture) ?? string.Empty;
            }

            if (lastRun != null)
            {
                Channel3FlowCell2RunName = lastRun.Name;
            }

            // Channel 4, flow cell 1. The same null rules apply: a missing spot skips four
            // properties, and a missing run skips one.
            var fourthChannelFlowCell1SpotInfo = chipInformation.ChipInformation(4)[0];
            spot = fourthChannelFlowCell1SpotInfo.ChipSpot;
            lastRun = fourthChannelFlowCell1SpotInfo.Run;

            if (spot != null)
            {
                Channel4FlowCell1Ligand = ChipInfoUtilities.LigandNameFromChipSpotState(spot.State, spot.LigandName);
                Channel4FlowCell1Level = spot.ImmobilizationLevel == null ? string.Empty : string.Format(CultureInfo.CurrentCulture, "{0:0.0} ", spot.ImmobilizationLevel.Value);
                Channel4FlowCell1MolecularWeight = spot.MolecularWeight == null ? string.Empty : spot.MolecularWeight.ToString();
                Channel4FlowCell1Time = spot.ImmobilizationDate?.LocalDateTime.ToString(CultureInfo.CurrentCulture) ?? string.Empty;
            }

            if (lastRun != null)
            {
                Channel4FlowCell1RunName = lastRun.Name;
            }

            var fourthChannelFlowCell2SpotInfo = chipInformation.ChipInformation(4)[1];
            spot = fourthChannelFlowCell2SpotInfo.ChipSpot;
            lastRun = fourthChannelFlowCell2SpotInfo.Run;

            if (spot != null)
            {
                Channel4FlowCell2Ligand = ChipInfoUtilities.LigandNameFromChipSpotState(spot.State, spot.LigandName);
                Channel4FlowCell2Level = spot.ImmobilizationLevel == null ? string.Empty : string.Format(CultureInfo.CurrentCulture, "{0:0.0} ", spot.ImmobilizationLevel.Value);
                Channel4FlowCell2MolecularWeight = spot.MolecularWeight == null ? string.Empty : spot.MolecularWeight.ToString();
                Channel4FlowCell2Time = spot.ImmobilizationDate?.LocalDateTime.ToString(CultureInfo.CurrentCulture) ?? string.Empty;
            }

            if (lastRun != null)
            {
                Channel4FlowCell2RunName = lastRun.Name;
            }

            // Channel 5, flow cell 1. The level keeps its trailing space here as in every block,
            // so any view text that follows it relies on that spacing.
            var fifthChannelFlowCell1SpotInfo = chipInformation.ChipInformation(5)[0];
            spot = fifthChannelFlowCell1SpotInfo.ChipSpot;
            lastRun = fifthChannelFlowCell1SpotInfo.Run;

            if (spot != null)
            {
                Channel5FlowCell1Ligand = ChipInfoUtilities.LigandNameFromChipSpotState(spot.State, spot.LigandName);
                Channel5FlowCell1Level = spot.ImmobilizationLevel == null ? string.Empty : string.Format(CultureInfo.CurrentCulture, "{0:0.0} ", spot.ImmobilizationLevel.Value);
                Channel5FlowCell1MolecularWeight = spot.MolecularWeight == null ? string.Empty : spot.MolecularWeight.ToString();
                Channel5FlowCell1Time = spot.ImmobilizationDate?.LocalDateTime.ToString(CultureInfo.CurrentCulture) ?? string.Empty;
            }

            if (lastRun != null)
            {
                Channel5FlowCell1RunName = lastRun.Name;
            }

            var fifthChannelFlowCell2SpotInfo = chipInformation.ChipInformation(5)[1];
            spot = fifthChannelFlowCell2SpotInfo.ChipSpot;
            lastRun = fifthChannelFlowCell2SpotInfo.Run;

            if (spot != null)
            {
                Channel5FlowCell2Ligand = ChipInfoUtilities.LigandNameFromChipSpotState(spot.State, spot.LigandName);
                Channel5FlowCell2Level = spot.ImmobilizationLevel == null ? string.Empty : string.Format(CultureInfo.CurrentCulture, "{0:0.0} ", spot.ImmobilizationLevel.Value);
                Channel5FlowCell2MolecularWeight = spot.MolecularWeight == null ? string.Empty : spot.MolecularWeight.ToString();
                Channel5FlowCell2Time = spot.ImmobilizationDate?.LocalDateTime.ToString(CultureInfo.CurrentCulture) ?? string.Empty;
            }

            if (lastRun != null)
            {
                Channel5FlowCell2RunName = lastRun.Name;
            }

            // Channel 6, flow cell 1. If the retrieved data holds fewer than six channels, the
            // call for this number fails instead of leaving the properties blank.
            var sixthChannelFlowCell1SpotInfo = chipInformation.ChipInformation(6)[0];
            spot = sixthChannelFlowCell1SpotInfo.ChipSpot;
            lastRun = sixthChannelFlowCell1SpotInfo.Run;

            if (spot != null)
            {
                Channel6FlowCell1Ligand = ChipInfoUtilities.LigandNameFromChipSpotState(spot.State, spot.LigandName);
                Channel6FlowCell1Level = spot.ImmobilizationLevel == null ? string.Empty : string.Format(CultureInfo.CurrentCulture, "{0:0.0} ", spot.ImmobilizationLevel.Value);
                Channel6FlowCell1MolecularWeight = spot.MolecularWeight == null ? string.Empty : spot.MolecularWeight.ToString();
                Channel6FlowCell1Time = spot.ImmobilizationDate?.LocalDateTime.ToString(CultureInfo.CurrentCulture) ?? string.Empty;
            }

            if (lastRun != null)
            {
                Channel6FlowCell1RunName = lastRun.Name;
            }

            var sixthChannelFlowCell2SpotInfo = chipInformation.ChipInformation(6)[1];
            spot = sixthChannelFlowCell2SpotInfo.ChipSpot;
            lastRun = sixthChannelFlowCell2SpotInfo.Run;

            if (spot != null)
            {
                Channel6FlowCell2Ligand = ChipInfoUtilities.LigandNameFromChipSpotState(spot.State, spot.LigandName);
                Channel6FlowCell2Level = spot.ImmobilizationLevel == null ? string.Empty : string.Format(CultureInfo.CurrentCulture, "{0:0.0} ", spot.ImmobilizationLevel.Value);
                Channel6FlowCell2MolecularWeight = spot.MolecularWeight == null ? string.Empty : spot.MolecularWeight.ToString();
                Channel6FlowCell2Time = spot.ImmobilizationDate?.LocalDateTime.ToString(CultureInfo.CurrentCulture) ?? string.Empty;
            }

            if (lastRun != null)
            {
                Channel6FlowCell2RunName = lastRun.Name;
            }

            // Channel 7, flow cell 1. Times use local conversion here too, so all sixteen time
            // strings share one time zone with the dock timestamp.
            var seventhChannelFlowCell1SpotInfo = chipInformation.ChipInformation(7)[0];
            spot = seventhChannelFlowCell1SpotInfo.ChipSpot;
            lastRun = seventhChannelFlowCell1SpotInfo.Run;

            if (spot != null)
            {
                Channel7FlowCell1Ligand = ChipInfoUtilities.LigandNameFromChipSpotState(spot.State, spot.LigandName);
                Channel7FlowCell1Level = spot.ImmobilizationLevel == null ? string.Empty : string.Format(CultureInfo.CurrentCulture, "{0:0.0} ", spot.ImmobilizationLevel.Value);
                Channel7FlowCell1MolecularWeight = spot.MolecularWeight == null ? string.Empty : spot.MolecularWeight.ToString();
                Channel7FlowCell1Time = spot.ImmobilizationDate?.LocalDateTime.ToString(CultureInfo.CurrentCulture) ?? string.Empty;
            }

            if (lastRun != null)
            {
                Channel7FlowCell1RunName = lastRun.Name;
            }

            var seventhChannelFlowCell2SpotInfo = chipInformation.ChipInformation(7)[1];
            spot = seventhChannelFlowCell2SpotInfo.ChipSpot;
            lastRun = seventhChannelFlowCell2SpotInfo.Run;

            if (spot != null)
            {
                Channel7FlowCell2Ligand = ChipInfoUtilities.LigandNameFromChipSpotState(spot.State, spot.LigandName);
                Channel7FlowCell2Level = spot.ImmobilizationLevel == null ? string.Empty : string.Format(CultureInfo.CurrentCulture, "{0:0.0} ", spot.ImmobilizationLevel.Value);
                Channel7FlowCell2MolecularWeight = spot.MolecularWeight == null ? string.Empty : spot.MolecularWeight.ToString();
                Channel7FlowCell2Time = spot.ImmobilizationDate?.LocalDateTime.ToString(CultureInfo.CurrentCulture) ?? string.Empty;
            }

            if (lastRun != null)
            {
                Channel7FlowCell2RunName = lastRun.Name;
            }

            // The last channel read. Numbers above 8 are never requested, so any further channels
            // in the retrieved data are not shown.
            var eighthChannelFlowCell1SpotInfo = chipInformation.ChipInformation(8)[0];
            spot = eighthChannelFlowCell1SpotInfo.ChipSpot;
            lastRun = eighthChannelFlowCell1SpotInfo.Run;

            if (spot != null)
            {
                Channel8FlowCell1Ligand = ChipInfoUtilities.LigandNameFromChipSpotState(spot.State, spot.LigandName);
                Channel8FlowCell1Level = spot.ImmobilizationLevel == null ? string.Empty : string.Format(CultureInfo.CurrentCulture, "{0:0.0} ", spot.ImmobilizationLevel.Value);
                Channel8FlowCell1MolecularWeight = spot.MolecularWeight == null ? string.Empty : spot.MolecularWeight.ToString();
                Channel8FlowCell1Time = spot.ImmobilizationDate?.LocalDateTime.ToString(CultureInfo.CurrentCulture) ?? string.Empty;
            }

            if (lastRun != null)
            {
                Channel8FlowCell1RunName = lastRun.Name;
            }

            // The final entry. After it, the method returns without raising any notification;
            // properties whose spot or run was missing keep whatever they held before.
            var eighthChannelFlowCell2SpotInfo = chipInformation.ChipInformation(8)[1];
            spot = eighthChannelFlowCell2SpotInfo.ChipSpot;
            lastRun = eighthChannelFlowCell2SpotInfo.Run;

            if (spot != null)
            {
                Channel8FlowCell2Ligand = ChipInfoUtilities.LigandNameFromChipSpotState(spot.State, spot.LigandName);
                Channel8FlowCell2Level = spot.ImmobilizationLevel == null ? string.Empty : string.Format(CultureInfo.CurrentCulture, "{0:0.0} ", spot.ImmobilizationLevel.Value);
                Channel8FlowCell2MolecularWeight = spot.MolecularWeight == null ? string.Empty : spot.MolecularWeight.ToString();
                Channel8FlowCell2Time = spot.ImmobilizationDate?.LocalDateTime.ToString(CultureInfo.CurrentCulture) ?? string.Empty;
            }

            if (lastRun != null)
            {
                Channel8FlowCell2RunName = lastRun.Name;
            }
        }

        /// <summary>
        /// Channel 1, flow cell 1. These are plain auto-properties and raise no change event
        /// themselves, so they are meant to be filled before the view reads them. Ligand holds the
        /// name from ChipInfoUtilities, or null if the entry had no spot.
        /// </summary>
        public string Channel1FlowCell1Ligand { get; set; }
        
        /// <summary>
        /// One-decimal level text with a trailing space, or empty when the spot has no level.
        /// </summary>
        public string Channel1FlowCell1Level { get; set; }
        
        /// <summary>
        /// Local, culture-formatted immobilization time, or empty when the spot has no date.
        /// </summary>
        public string Channel1FlowCell1Time { get; set; }
        
        /// <summary>
        /// Name of the entry's last run, left null when the entry has no run.
        /// </summary>
        public string Channel1FlowCell1RunName { get; set; }
        
        /// <summary>
        /// Default string form of the spot's molecular weight, or empty when none is stored.
        /// </summary>
        public string Channel1FlowCell1MolecularWeight { get; set; }
        
        /// <summary>
        /// Channel 1, flow cell 2. It is filled from index 1 of channel 1's result, with the same
        /// rules as flow cell 1.
        /// </summary>
        public string Channel1FlowCell2Ligand { get; set; }
        
        public string Channel1FlowCell2Level { get; set; }
        
        public string Channel1FlowCell2Time { get; set; }
        
        public string Channel1FlowCell2RunName { get; set; }
        
        public string Channel1FlowCell2MolecularWeight { get; set; }

        /// <summary>
        /// Channel 2 properties are filled from ChipInformation(2). Each flow cell gets ligand,
        /// level, time, run name and molecular weight.
        /// </summary>
        public string Channel2FlowCell1Ligand { get; set; }

        public string Channel2FlowCell1Level { get; set; }

        public string Channel2FlowCell1Time { get; set; }
        
        public string Channel2FlowCell1RunName { get; set; }
        
        public string Channel2FlowCell1MolecularWeight { get; set; }
        
        /// <summary>
        /// Flow cell 2 of channel 2 comes from index 1 of the same channel result.
        /// </summary>
        public string Channel2FlowCell2Ligand { get; set; }
        
        public string Channel2FlowCell2Level { get; set; }

        public string Channel2FlowCell2Time { get; set; }
        
        public string Channel2FlowCell2RunName { get; set; }
        
        public string Channel2FlowCell2MolecularWeight { get; set; }
        
        /// <summary>
        /// Channel 3 properties. Their values stay null until PopulateChipSpots finds a spot or run
        /// for the matching entry.
        /// </summary>
        public string Channel3FlowCell1Ligand { get; set; }
        
        public string Channel3FlowCell1Level { get; set; }
        
        public string Channel3FlowCell1Time { get; set; }
        
        public string Channel3FlowCell1RunName { get; set; }
        
        public string Channel3FlowCell1MolecularWeight { get; set; }
        
        public string Channel3FlowCell2Ligand { get; set; }
        
        public string Channel3FlowCell2Level { get; set; }
        
        public string Channel3FlowCell2Time { get; set; }
        
        public string Channel3FlowCell2RunName { get; set; }
        
        public string Channel3FlowCell2MolecularWeight { get; set; }
        
        /// <summary>
        /// Channel 4 properties, filled from ChipInformation(4) indexes 0 and 1.
        /// </summary>
        public string Channel4FlowCell1Ligand { get; set; }
        
        public string Channel4FlowCell1Level { get; set; }
        
        public string Channel4FlowCell1Time { get; set; }
        
        public string Channel4FlowCell1RunName { get; set; }
        
        public string Channel4FlowCell1MolecularWeight { get; set; }
        
        public string Channel4FlowCell2Ligand { get; set; }
        
        public string Channel4FlowCell2Level { get; set; }
        
        public string Channel4FlowCell2Time { get; set; }
        
        public string Channel4FlowCell2RunName { get; set; }
        
        public string Channel4FlowCell2MolecularWeight { get; set; }
        
        /// <summary>
        /// Channel 5 properties. As with the others, setting them from outside only changes the
        /// stored string, not the model's data.
        /// </summary>
        public string Channel5FlowCell1Ligand { get; set; }
        
        public string Channel5FlowCell1Level { get; set; }
        
        public string Channel5FlowCell1Time { get; set; }
        
        public string Channel5FlowCell1RunName { get; set; }
        
        public string Channel5FlowCell1MolecularWeight { get; set; }
        
        public string Channel5FlowCell2Ligand { get; set; }
        
        public string Channel5FlowCell2Level { get; set; }
        
        public string Channel5FlowCell2Time { get; set; }
        
        public string Channel5FlowCell2RunName { get; set; }
        
        public string Channel5FlowCell2MolecularWeight { get; set; }
        
        /// <summary>
        /// Channel 6 properties, filled from ChipInformation(6).
        /// </summary>
        public string Channel6FlowCell1Ligand { get; set; }
        
        public string Channel6FlowCell1Level { get; set; }
        
        public string Channel6FlowCell1Time { get; set; }
        
        public string Channel6FlowCell1RunName { get; set; }
        
        public string Channel6FlowCell1MolecularWeight { get; set; }
        
        public string Channel6FlowCell2Ligand { get; set; }
        
        public string Channel6FlowCell2Level { get; set; }
        
        public string Channel6FlowCell2Time { get; set; }
        
        public string Channel6FlowCell2RunName { get; set; }
        
        public string Channel6FlowCell2MolecularWeight { get; set; }
        
        /// <summary>
        /// Channel 7 properties, filled from ChipInformation(7).
        /// </summary>
        public string Channel7FlowCell1Ligand { get; set; }
        
        public string Channel7FlowCell1Level { get; set; }
        
        public string Channel7FlowCell1Time { get; set; }
        
        public string Channel7FlowCell1RunName { get; set; }
        
        public string Channel7FlowCell1MolecularWeight { get; set; }
        
        public string Channel7FlowCell2Ligand { get; set; }
        
        public string Channel7FlowCell2Level { get; set; }
        
        public string Channel7FlowCell2Time { get; set; }
        
        public string Channel7FlowCell2RunName { get; set; }
        
        public string Channel7FlowCell2MolecularWeight { get; set; }
        
        /// <summary>
        /// Channel 8 properties, the highest channel the method reads.
        /// </summary>
        public string Channel8FlowCell1Ligand { get; set; }
        
        public string Channel8FlowCell1Level { get; set; }
        
        public string Channel8FlowCell1Time { get; set; }
        
        public string Channel8FlowCell1RunName { get; set; }
        
        public string Channel8FlowCell1MolecularWeight { get; set; }
        
        /// <summary>
        /// The last flow cell, written by the final block of PopulateChipSpots from index 1 of
        /// channel 8.
        /// </summary>
        public string Channel8FlowCell2Ligand { get; set; }
        
        public string Channel8FlowCell2Level { get; set; }
        
        public string Channel8FlowCell2Time { get; set; }
        
        public string Channel8FlowCell2RunName { get; set; }
        
        /// <summary>
        /// The last of the eighty spot properties. A new channel would need five properties for
        /// each flow cell and a matching block in PopulateChipSpots.
        /// </summary>
        public string Channel8FlowCell2MolecularWeight { get; set; }
    }
}
