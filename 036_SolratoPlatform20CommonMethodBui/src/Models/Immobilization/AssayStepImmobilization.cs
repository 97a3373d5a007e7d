/*
 * Models an immobilization step of an assay, built on AssayStep. It pushes the chosen flow cell
 * into each command of its cycle template and refreshes command cycle data against the channel
 * selections. It decides whether two steps can merge by comparing flow cells and then
 * deep-comparing cycle templates, and it clones itself with a new identifier and empty run
 * collections. Both constructors mark the step GxP locked.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.Common.Resources.Attributes;
using KellermanSoftware.CompareNetObjects;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization
{
    /// <summary>
    /// This class represent an immobilization assay step
    /// </summary>
    [DataContractAttribute(Name = "AssayStepImmobilization")]
    public partial class AssayStepImmobilization : AssayStep
    {
        private FlowPathSelection _flowCellInUse;

        public FlowPathSelection FlowCellInUse
        {
            get
            {
                return _flowCellInUse;
            }
            set
            {
                // The field is stored before the loop, so the value is kept even when there is no
                // template or command list yet; commands added to the template later do not get
                // this selection from this setter.
                _flowCellInUse = value;

                if (CycleTemplate != null && CycleTemplate.CommandList != null)
                {
                    // The foreach casts each command to BaseImmobilizationCommand, so the
                    // template's list must hold only such commands, or an InvalidCastException is
                    // thrown partway through the update.
                    foreach (BaseImmobilizationCommand immobilizationCommand in CycleTemplate.CommandList)
                    {
                        // Each command converts the step-level selection into its own flow-path
                        // form.
                        immobilizationCommand.FlowCellSelection = immobilizationCommand.FlowPathSelectionToCommandFlowPath(value);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the sample position for all channels to the same position defined in the first channel
        /// </summary>
        public bool SetSameLigandForAllChannels { get; set; }

        /// <summary>
        /// Because this starts as an empty list, callers can add to it without a null check.
        /// Clone's MemberwiseClone does not replace it, so the clone shares this same list object.
        /// </summary>
        public List<AssayStepImmobilization> AssayStepImmobilizationAlternatives { get; set; } = new List<AssayStepImmobilization>();

        /// <summary>
        /// Create a new AssayStepImmobilization
        /// </summary>
        public AssayStepImmobilization()
        {
            IsGxPLocked = true;
        }

        public AssayStepImmobilization(List<ChannelSelection> channelSelections, AssayStepType stepAssayStepType,
                                       int nameIdentifier, string stepName, int analysisTemperature)
            : base(channelSelections, stepAssayStepType, nameIdentifier, stepName)
        {
            // A new step starts with an empty immobilization cycle template and the same ligand
            // applied to all channels.
            CycleTemplate = new ImmobilizationCycleTemplate();
            SetSameLigandForAllChannels = true;
            AnalysisTemperature = analysisTemperature;
            IsGxPLocked = true;
        }


        /// <summary>
        /// Refreshes the child steps, then each command's cycle data in each cycle instance of
        /// CycleRunCollection, against the step's ChannelSelections property.
        /// </summary>
        public override void RefreshCycleInstances(List<ChannelSelection> channelSelections)
        {
            ChildSteps.RefreshCycleInstances(ChannelSelections);

            foreach (CycleInstance cycleInstance in CycleRunCollection)
            {
                foreach (CommandCycleData item in cycleInstance.CycleDataRow.TotalCommandCycleDataList())
                {
                    item.Refresh(ChannelSelections);
                }
            }
        }

        /// <summary>
        /// Handles comparison of assaysteps for merge, sets childsteps etc
        /// </summary>
        public bool HaveSameSettings(AssayStepImmobilization assayStep)
        {
            if (assayStep == null)
            {
                throw new System.ArgumentNullException("assayStep");
            }

            // Different flow cells rule out a merge without running the costlier deep comparison.
            if (FlowCellInUse != assayStep.FlowCellInUse)
            {
                return false;
            }            

            // The deep comparison skips members marked with either ignore attribute, and it stops
            // at the first difference because only equality is needed.
            CompareLogic compareLogic = new CompareLogic()
            {
                Config =
                {
                    AttributesToIgnore = { typeof(CompareIgnoreMergeAssayStepAttribute), typeof(CompareIgnoreAttribute) },
                    MaxDifferences = 1
                }
            };

            return compareLogic.Compare(CycleTemplate, assayStep.CycleTemplate).AreEqual;


        }

        /// <summary>
        /// Create a new instance of the AssayStepImmobilization class
        /// </summary>
        public AssayStepImmobilization Clone(AssayStepCollection assaySteps, List<ChannelSelection> channelSelections)
        {
            // MemberwiseClone copies fields shallowly, so the following lines replace the members
            // that must not be shared: a newly generated identifier based on assaySteps, the given
            // channel selections, a cloned template, and empty child and run collections.
            AssayStepImmobilization cloned = (AssayStepImmobilization)MemberwiseClone();
            cloned.NameIdentifier = IdHandler.GenerateNameIdentifier(assaySteps, AssayStepType.Immobilization);
            cloned.Name = Name;
            cloned.ChannelSelections = channelSelections;
            cloned.CycleTemplate = (ImmobilizationCycleTemplate)((ImmobilizationCycleTemplate)CycleTemplate).Clone();
            cloned.ChildSteps = new AssayStepCollection();
            cloned.CycleRunCollection = new AssayStepCycleRunCollection();
            cloned.TotalCycleRunCollection = new AssayStepCycleRunCollection();
            return cloned;
        }
    }    
}
