using Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_2.ValueTypes;
using System.ComponentModel.DataAnnotations;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.CurveFilter
{
    /// <summary>
    /// This enumeration describes which panes can be shown in the curve filter.
    /// </summary>
    public enum CurveFilterSectionType
    {
        /// <summary>
        /// Identifies the run pane should be displayed
        /// </summary>
        [Display(Name = "RunFilterSection", ResourceType = typeof(FilterResources))]
        RunFilterSection = 0,

        /// <summary>
        /// Identifies the channel pane should be displayed
        /// </summary>
        [Display(Name = "ChannelFilterSection", ResourceType = typeof(FilterResources))]
        ChannelFilterSection = 1,

        /// <summary>
        /// Identifies the cycle pane should be diplayed
        /// </summary>
        [Display(Name = "CycleFilterSection", ResourceType = typeof(FilterResources))]
        CycleFilterSection = 2,

        /// <summary>
        /// Identifies the analysis step purpose pane should be displayed
        /// </summary>
        [Display(Name = "AnalysisStepPurposeFilterSection", ResourceType = typeof(FilterResources))]
        AnalysisStepPurposeFilterSection = 3,

        /// <summary>
        /// Identifies the analysis step name pane should be displayed
        /// </summary>
        [Display(Name = "AnalysisStepNameFilterSection", ResourceType = typeof(FilterResources))]
        AnalysisStepNameFilterSection = 4,

        /// <summary>
        /// Identifies the curve type pane should be displayed
        /// </summary>
        [Display(Name = "CurveTypeFilterSection", ResourceType = typeof(FilterResources))]
        CurveTypeFilterSection = 5,

        /// <summary>
        /// Identifies the flow cell pane should be displayed
        /// </summary>
        [Display(Name = "FlowCellFilterSection", ResourceType = typeof(FilterResources))]
        FlowCellFilterSection = 6,

        /// <summary>
        /// Identifies the temperature pane should be displayed
        /// </summary>
        [Display(Name = "TemperatureFilterSection", ResourceType = typeof(FilterResources))]
        TemperatureFilterSection = 7,

        /// <summary>
        /// Identifies the immobilized ligand pane should be displayed.
        /// </summary>
        [Display(Name = "ImmobilizedLigandFilterSection", ResourceType = typeof(FilterResources))]
        ImmobilizedLigandFilterSection = 8,

        /// <summary>
        /// Identifies the control type pane should be displayed
        /// </summary>
        [Display(Name = "ControlTypeFilterSection", ResourceType = typeof(FilterResources))]
        ControlTypeFilterSection = 9,

        /// <summary>
        /// Identifies the solution pane should be displayed
        /// </summary>
        [Display(Name = "SolutionFilterSection", ResourceType = typeof(FilterResources))]
        SolutionFilterSection = 10,

        /// <summary>
        /// Identifies the concentration pane should be displayed
        /// </summary>
        [Display(Name = "ConcentrationFilterSection", ResourceType = typeof(FilterResources))]
        ConcentrationFilterSection = 11,

        /// <summary>
        /// Identifies the contact time pane should be displayed
        /// </summary>
        [Display(Name = "ContactTimeFilterSection", ResourceType = typeof(FilterResources))]
        ContactTimeFilterSection = 12,

        /// <summary>
        /// Identifies the dissociation time pane should be displayed.
        /// </summary>
        [Display(Name = "DissociationTimeFilterSection", ResourceType = typeof(FilterResources))]
        DissociationTimeFilterSection = 13,

        /// <summary>
        /// Identifies the flow rate pane should be displayed.
        /// </summary>
        [Display(Name = "FlowRateFilterSection", ResourceType = typeof(FilterResources))]
        FlowRateFilterSection = 14,

        /// <summary>
        /// Identifies the molecular weight pane should be displayed.
        /// This is deprecated with <see cref="LigandFilterSection"/>
        /// </summary>
        [Display(Name = "MolecularWeightFilterSection", ResourceType = typeof(FilterResources))]
        MolecularWeightFilterSection = 15,

        /// <summary>
        /// Identifies the ligand pane should be displayed.
        /// Replaces <see cref="MolecularWeightFilterSection"/>
        /// </summary>
        [Display(Name = "LigandFilterSection", ResourceType = typeof(FilterResources))]
        LigandFilterSection = 16,

        /// <summary>
        /// Identifies the ABA Flanking Solution pane should be displayed
        /// </summary>
        [Display(Name = "AbaFlankingSolutionFilterSection", ResourceType = typeof(FilterResources))]
        AbaFlankingSolutionFilterSection = 17,

        /// <summary>
        /// Identifies the ABA Pre Analyte Contact Time pane should be displayed
        /// </summary>
        [Display(Name = "AbaPreAnalyteContactTimeFilterSection", ResourceType = typeof(FilterResources))]
        AbaPreAnalyteContactTimeFilterSection = 18,

        /// <summary>
        /// Identifies the user defined variable pane should be displayed
        /// </summary>
        [Display(Name = "UserDefinedVariableFilterSection", ResourceType = typeof(FilterResources))]
        UserDefinedVariableFilterSection = 19,

        /// <summary>
        /// Identifies the choose mix solution pane should be displayed
        /// </summary>
        [Display(Name = "MixSolutionFilterSection", ResourceType = typeof(FilterResources))]
        MixSolutionFilterSection = 20,

        /// <summary>
        /// Identifies the mix fraction pane should be displayed
        /// </summary>
        [Display(Name = "MixFractionFilterSection", ResourceType = typeof(FilterResources))]
        MixFractionFilterSection = 21,

        /// <summary>
        /// Identifies the dilution pane should be displayed
        /// </summary>
        [Display(Name = "DilutionFilterSection", ResourceType = typeof(FilterResources))]
        DilutionFilterSection = 22,

        /// <summary>
        /// Identifies the solution A pane should be displayed
        /// </summary>
        [Display(Name = "SolutionAFilterSection", ResourceType = typeof(FilterResources))]
        SolutionAFilterSection = 23,

        /// <summary>
        /// Identifies the concentration A pane should be displayed.
        /// </summary>
        [Display(Name = "ConcentrationAFilterSection", ResourceType = typeof(FilterResources))]
        ConcentrationAFilterSection = 24,

        /// <summary>
        /// Identifies the molecular weight A pane should be displayed.
        /// This is deprecated with <see cref="LigandFilterSection"/>
        /// </summary>
        [Display(Name = "MolecularWeightAFilterSection", ResourceType = typeof(FilterResources))]
        MolecularWeightAFilterSection = 25,

        /// <summary>
        /// Identifies the contact time A pane should be displayed
        /// </summary>
        [Display(Name = "ContactTimeAFilterSection", ResourceType = typeof(FilterResources))]
        ContactTimeAFilterSection = 26,

        /// <summary>
        /// Identifies the control type A pane should be displayed.
        /// </summary>
        [Display(Name = "ControlTypeAFilterSection", ResourceType = typeof(FilterResources))]
        ControlTypeAFilterSection = 27,

        /// <summary>
        /// Identifies the control type B pane should be displayed.
        /// </summary>
        [Display(Name = "ControlTypeBFilterSection", ResourceType = typeof(FilterResources))]
        ControlTypeBFilterSection = 28,

        /// <summary>
        /// Identifies the contact time B pane should be displayed.
        /// </summary>
        [Display(Name = "ContactTimeBFilterSection", ResourceType = typeof(FilterResources))]
        ContactTimeBFilterSection = 29,

        /// <summary>
        /// Identifies the solution B pane should be displayed
        /// </summary>
        [Display(Name = "SolutionBFilterSection", ResourceType = typeof(FilterResources))]
        SolutionBFilterSection = 30,

        /// <summary>
        /// Identifies the concentration B pane should be displayed.
        /// </summary>
        [Display(Name = "ConcentrationBFilterSection", ResourceType = typeof(FilterResources))]
        ConcentrationBFilterSection = 31,

        /// <summary>
        /// Identifies the molecular weight B pane should be displayed.
        /// This is deprecated with <see cref="LigandFilterSection"/>
        /// </summary>
        [Display(Name = "MolecularWeightBFilterSection", ResourceType = typeof(FilterResources))]
        MolecularWeightBFilterSection = 32
    }
}
