using Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_2.ValueTypes;
using Solrato.Utility;
using System.ComponentModel.DataAnnotations;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.CurveGrouping
{
    /// <summary>
    /// This enumeration describes the different grouping choices available on the curve grouping pane.
    /// </summary>
    public enum GroupingChoiceType
    {
        /// <summary>
        /// Identifies the group by all curves option is selected.
        /// </summary>
        [DisplayEnumeration(Name = "AllCurvesGroupingChoice", ResourceType = typeof(GroupingResources))]
        AllCurvesGroupingChoice = 0,

        /// <summary>
        /// Identifies the run group by option is selected.
        /// </summary>
        [DisplayEnumeration(Name = "RunGroupingChoice", ResourceType = typeof(GroupingResources))]
        RunGroupingChoice = 1,

        /// <summary>
        /// Identifies the analysis step purpose group by option is selected.
        /// </summary>
        [DisplayEnumeration(Name = "AnalysisStepPurposeGroupingChoice", ResourceType = typeof(GroupingResources))]
        AnalysisStepPurposeGroupingChoice = 2,

        /// <summary>
        /// Identifies the analysis step name group by option is selected.
        /// </summary>
        [DisplayEnumeration(Name = "AnalysisStepNameGroupingChoice", ResourceType = typeof(GroupingResources))]
        AnalysisStepNameGroupingChoice = 3,

        /// <summary>
        /// Identifies the temperature group by option is selected.
        /// </summary>
        [DisplayEnumeration(Name = "TemperatureGroupingChoice", ResourceType = typeof(GroupingResources))]
        TemperatureGroupingChoice = 4,

        /// <summary>
        /// Identifies the curve type group by option is selected.
        /// </summary>
        [DisplayEnumeration(Name = "CurveTypeGroupingChoice", ResourceType = typeof(GroupingResources))]
        CurveTypeGroupingChoice = 5,

        /// <summary>
        /// Identifies the flow cell group by option is selected.
        /// </summary>
        [DisplayEnumeration(Name = "FlowCellGroupingChoice", ResourceType = typeof(GroupingResources))]
        FlowCellGroupingChoice = 6,

        /// <summary>
        /// Identifies the channel group by option is selected.
        /// </summary>
        [DisplayEnumeration(Name = "ChannelGroupingChoice", ResourceType = typeof(GroupingResources))]
        ChannelGroupingChoice = 7,

        /// <summary>
        /// Identifies the channel-by-channel group by option is selected.
        /// </summary>
        [DisplayEnumeration(Name = "ChannelByChannelGroupingChoice", ResourceType = typeof(GroupingResources))]
        ChannelByChannelGroupingChoice = 8,

        /// <summary>
        /// Identifies the cycle group by option is selected.
        /// </summary>
        [DisplayEnumeration(Name = "CycleGroupingChoice", ResourceType = typeof(GroupingResources))]
        CycleGroupingChoice = 9,

        /// <summary>
        /// Identifies the Immobilized Ligand group by option is selected.
        /// </summary>
        [DisplayEnumeration(Name = "ImmobilizedLigandGroupingChoice", ResourceType = typeof(GroupingResources))]
        ImmobilizedLigandGroupingChoice = 10,

        /// <summary>
        /// Identifies the solution group by option is selected.
        /// </summary>
        [DisplayEnumeration(Name = "SolutionGroupingChoice", ResourceType = typeof(GroupingResources))]
        SolutionGroupingChoice = 11,

        /// <summary>
        /// Identifies the concentration group by option is selected.
        /// </summary>
        [DisplayEnumeration(Name = "ConcentrationGroupingChoice", ResourceType = typeof(GroupingResources))]
        ConcentrationGroupingChoice = 12,

        /// <summary>
        /// Identifies the contact time group by option is selected.
        /// </summary>
        [DisplayEnumeration(Name = "ContactTimeGroupingChoice", ResourceType = typeof(GroupingResources))]
        ContactTimeGroupingChoice = 13,

        /// <summary>
        /// Identifies the dissociation time group by option is selected.
        /// </summary>
        [DisplayEnumeration(Name = "DissociationTimeGroupingChoice", ResourceType = typeof(GroupingResources))]
        DissociationTimeGroupingChoice = 14,

        /// <summary>
        /// Identifies the flow rate group by option is selected.
        /// </summary>
        [DisplayEnumeration(Name = "FlowRateGroupingChoice", ResourceType = typeof(GroupingResources))]
        FlowRateGroupingChoice = 15,

        /// <summary>
        /// Identifies the molecular weight group by option is selected.
        /// This is deprecated with <see cref="LigandGroupingChoice"/>
        /// </summary>
        [DisplayEnumeration(Name = "MolecularWeightGroupingChoice", ResourceType = typeof(GroupingResources))]
        MolecularWeightGroupingChoice = 16,

        /// <summary>
        /// Identifies the Ligand group by option is selected.
        /// Replaces <see cref="MolecularWeightGroupingChoice"/>
        /// </summary>
        [DisplayEnumeration(Name = "LigandGroupingChoice", ResourceType = typeof(GroupingResources))]
        LigandGroupingChoice = 17,

        /// <summary>
        /// Identifies the control type group by option is selected.
        /// </summary>
        [DisplayEnumeration(Name = "ControlTypeGroupingChoice", ResourceType = typeof(GroupingResources))]
        ControlTypeGroupingChoice = 18,

        /// <summary>
        /// Identifies the ABA Flanking Solution group by option is selected.
        /// </summary>
        [DisplayEnumeration(Name = "AbaFlankingSolutionGroupingChoice", ResourceType = typeof(GroupingResources))]
        AbaFlankingSolutionGroupingChoice = 19,

        /// <summary>
        /// Identifies the ABA Pre Analyte Contact Time group by option is selected.
        /// </summary>
        [DisplayEnumeration(Name = "AbaPreAnalyteContactTimeGroupingChoice", ResourceType = typeof(GroupingResources))]
        AbaPreAnalyteContactTimeGroupingChoice = 20,

        /// <summary>
        /// Identifies the user defined variable group by option is selected.
        /// </summary>
        [DisplayEnumeration(Name = "UserDefinedVariableGroupingChoice", ResourceType = typeof(GroupingResources))]
        UserDefinedVariableGroupingChoice = 21,

        /// <summary>
        /// Identifies the mix solution group by option is selected.
        /// </summary>
        [DisplayEnumeration(Name = "MixSolutionGroupingChoice", ResourceType = typeof(GroupingResources))]
        MixSolutionGroupingChoice = 22,

        /// <summary>
        /// Identifies the mix fraction group by option is selected.
        /// </summary>
        [DisplayEnumeration(Name = "MixFractionGroupingChoice", ResourceType = typeof(GroupingResources))]
        MixFractionGroupingChoice = 23,

        /// <summary>
        /// Identifies the dilution group by option is selected.
        /// </summary>
        [DisplayEnumeration(Name = "DilutionGroupingChoice", ResourceType = typeof(GroupingResources))]
        DilutionGroupingChoice = 24,

        /// <summary>
        /// Identifies the solution A group by option is selected.
        /// </summary>
        [DisplayEnumeration(Name = "SolutionAGroupingChoice", ResourceType = typeof(GroupingResources))]
        SolutionAGroupingChoice = 25,

        /// <summary>
        /// Identifies the concentration A group by option is selected.
        /// </summary>
        [DisplayEnumeration(Name = "ConcentrationAGroupingChoice", ResourceType = typeof(GroupingResources))]
        ConcentrationAGroupingChoice = 26,

        /// <summary>
        /// Identifies the molecular weight A group by option is selected.
        /// This is deprecated with <see cref="LigandGroupingChoice"/>
        /// </summary>
        [DisplayEnumeration(Name = "MolecularWeightAGroupingChoice", ResourceType = typeof(GroupingResources))]
        MolecularWeightAGroupingChoice = 27,

        /// <summary>
        /// Identifies the contact time A group by option is selected.
        /// </summary>
        [DisplayEnumeration(Name = "ContactTimeAGroupingChoice", ResourceType = typeof(GroupingResources))]
        ContactTimeAGroupingChoice = 28,

        /// <summary>
        /// Identifies the control type A group by option is selected.
        /// </summary>
        [DisplayEnumeration(Name = "ControlTypeAGroupingChoice", ResourceType = typeof(GroupingResources))]
        ControlTypeAGroupingChoice = 29,

        /// <summary>
        /// Identifies the control type B group by option is selected.
        /// </summary>
        [DisplayEnumeration(Name = "ControlTypeBGroupingChoice", ResourceType = typeof(GroupingResources))]
        ControlTypeBGroupingChoice = 30,

        /// <summary>
        /// Identifies the contact time B group by option is selected.
        /// </summary>
        [DisplayEnumeration(Name = "ContactTimeBGroupingChoice", ResourceType = typeof(GroupingResources))]
        ContactTimeBGroupingChoice = 31,

        /// <summary>
        /// Identifies the solution B group by option is selected.
        /// </summary>
        [DisplayEnumeration(Name = "SolutionBGroupingChoice", ResourceType = typeof(GroupingResources))]
        SolutionBGroupingChoice = 32,

        /// <summary>
        /// Identifies the concentration B group by option is selected.
        /// </summary>
        [DisplayEnumeration(Name = "ConcentrationBGroupingChoice", ResourceType = typeof(GroupingResources))]
        ConcentrationBGroupingChoice = 33,

        /// <summary>
        /// Identifies the molecular weight B group by option is selected.
        /// This is deprecated with <see cref="LigandGroupingChoice"/>
        /// </summary>
        [DisplayEnumeration(Name = "MolecularWeightBGroupingChoice", ResourceType = typeof(GroupingResources))]
        MolecularWeightBGroupingChoice = 34,

    }

    /// <summary>
    /// This enumeration describes the injections that curves can be grouped by.
    /// </summary>
    public enum InjectionGroupingType
    {
        /// <summary>
        /// These values have no display attributes, so they are shown by member name, if at all.
        /// They are stored by number, from 0 to 4.
        /// </summary>
        VariableInjection = 0,
        /// <summary>
        /// The number of each member is a stored value. Reordering the members changes what older
        /// records mean.
        /// </summary>
        ResponseInjection = 1,
        /// <summary>
        /// The primary and secondary antibody members (2 and 3) sit next to the antigen member (4),
        /// matching the names used in the epitope binning columns.
        /// </summary>
        PrimaryAntibodyInjection = 2,
        /// <summary>
        /// The number of each member is a stored value, so reordering the members changes what
        /// older records mean.
        /// </summary>
        SecondaryAntibodyInjection = 3,
        /// <summary>
        /// The highest value is 4. Add any new grouping injection as 5 or above, so that no stored
        /// value is reused.
        /// </summary>
        AntigenInjection = 4
    }

    /// <summary>
    /// Identifies the possible strategies for scaling multiple charts.
    /// </summary>
    public enum ScaleModeDal
    {
        /// <summary>
        /// Every chart can have its own scale.
        /// </summary>
        [Display(Name = "IndividualScaleModeDal", ResourceType = typeof(ScaleModeResources))]
        Individual = 0,
        /// <summary>
        /// All charts share the same scale.
        /// </summary>
        [Display(Name = "SameScaleModeDal", ResourceType = typeof(ScaleModeResources))]
        Same = 1,
        /// <summary>
        /// The scale an be set manually for each and every chart.
        /// </summary>
        [Display(Name = "ManualScaleModeDal", ResourceType = typeof(ScaleModeResources))]
        Manual = 2
    }

    /// <summary>
    /// Defines the type of thumbnail that has to be displayed in a collection of thumbnails
    /// </summary>
    public enum ThumbnailSizeDal
    {
        /// <summary>
        /// Thumbnail cell size is 150 X 150 . Cell contents are truncated if not visible in cell
        /// </summary>
        [Display(Name = "ThumbnailSizeOptionStandard", ResourceType = typeof(ThumbnailResources))]
        Standard = 0,

        /// <summary>
        /// Thumbnail cell size is 100 X 100. Cell contents are truncated if not visible in cell
        /// </summary>
        [Display(Name = "ThumbnailSizeOptionSmall", ResourceType = typeof(ThumbnailResources))]
        Small =1,

            /// <summary>
        /// Thumbnail cell size is 150 X 150 . To see full content, 
        /// thumbnail is repositioned on its own in the client and is no longer part of the grid organization .
        /// </summary>
        [Display(Name = "ThumbnailSizeDetailed", ResourceType = typeof(ThumbnailResources))]
        Detailed = 2
    }
}
