using Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_2.ValueTypes;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.ChartSettings
{
    /// <summary>
    /// Defines how curves are colored when configuring a <see cref="SensorgramChartSetupDal"/>
    /// </summary>
    public enum ColorByChoiceType
    {
        /// <summary>
        /// Indicates that the control is to be colored by the analysis Step's Purpose property.
        /// </summary>
        [DataMember]
        [Display(Name = "ColorByAnalysisStepPurposeChoice", ResourceType = typeof(ChartSettingsCommonResources))]
        ColorByAnalysisStepPurposeChoice = 0,

        /// <summary>
        /// Indicates that the control is to be collectively by its Channel property.
        /// </summary>
        [DataMember]
        [Display(Name = "ColorByChannelChoice", ResourceType = typeof(ChartSettingsCommonResources))]
        ColorByChannelChoice = 1,

        /// <summary>
        /// Indicates that the control is to be collectively by its Curve property's value.
        /// </summary>
        [DataMember]
        [Display(Name = "ColorByCurveChoice", ResourceType = typeof(ChartSettingsCommonResources))]
        ColorByCurveChoice = 2,

        /// <summary>
        /// Indicates that the control is to be collectively by its CurveType property's value.
        /// </summary>
        [DataMember]
        [Display(Name = "ColorByCurveTypeChoice", ResourceType = typeof(ChartSettingsCommonResources))]
        ColorByCurveTypeChoice = 3,

        /// <summary>
        /// Indicates that the control is to be collectively by its ControlType property's value.
        /// </summary>
        [DataMember]
        [Display(Name = "ColorByControlTypeChoice", ResourceType = typeof(ChartSettingsCommonResources))]
        ColorByControlTypeChoice = 4,

        /// <summary>
        /// Indicates that the control is to be collectively by its cycle property's value.
        /// </summary>
        [DataMember]
        [Display(Name = "ColorByCycleChoice", ResourceType = typeof(ChartSettingsCommonResources))]
        ColorByCycleChoice = 5,

        /// <summary>
        /// Indicates that the control is to be collectively by its ligand property's value.
        /// </summary>
        [DataMember]
        [Display(Name = "ColorByLigandChoice", ResourceType = typeof(ChartSettingsCommonResources))]
        ColorByLigandChoice = 6,

        /// <summary>
        /// Indicates that the control is to be collectively by its sample property's value.
        /// </summary>
        [DataMember]
        [Display(Name = "ColorBySampleChoice", ResourceType = typeof(ChartSettingsCommonResources))]
        ColorBySampleChoice = 7,

        /// <summary>
        /// Indicates that the control is to be collectively by its Concentration property.
        /// </summary>
        [DataMember]
        [Display(Name = "ColorByConcentration", ResourceType = typeof(ChartSettingsCommonResources))]
        ColorByConcentration = 8,

        /// <summary>
        /// Indicates that the control is to be colored by the ligand mass in the run (only when Model Drug is used).
        /// </summary>
        [DataMember]
        [Display(Name = "ColorByMolecularWeight", ResourceType = typeof(ChartSettingsCommonResources))]
        ColorByMolecularWeight = 9,

        /// <summary>
        /// Indicates that the control is to be colored by the binding behavior of the control,
        /// determined either from the run metadata (as with sample position) or during the fit.
        /// </summary>
        [DataMember]
        [Display(Name = "ColorByBindingBehavior", ResourceType = typeof(ChartSettingsCommonResources))]
        ColorByBindingBehaviorMarkers = 10
    }
    /// <summary>
    /// Enumeration used to identify if a legend should be placed on the left, right, top, bottom, or hidden
    /// just add more items here to this enum and then provide an additional
    /// element for legend placement to it in <see cref="LegendResources"/>.
    /// </summary>
    public enum LegendPlacementLocationEnumDal
    {
        /// <summary>
        /// Indicates the Chart legend should be located on the left of the chart.
        /// </summary>
        [Display(Name = "LegendPlacementLocationEnumLeft", ResourceType = typeof(ChartSettingsCommonResources))]
        Left = 0,

        /// <summary>
        /// Indicates the legend should be located on the right of the chart.
        /// </summary>
        [Display(Name = "LegendPlacementLocationEnumRight", ResourceType = typeof(ChartSettingsCommonResources))]
        Right = 1,

        /// <summary>
        /// Indicates the legend should be located on the top of the chart.
        /// </summary>
        [Display(Name = "LegendPlacementLocationEnumTop", ResourceType = typeof(ChartSettingsCommonResources))]
        Top = 2,

        /// <summary>
        /// Indicates the legend should be located on the bottom of the chart.
        /// </summary>
        [Display(Name = "LegendPlacementLocationEnumBottom", ResourceType = typeof(ChartSettingsCommonResources))]
        Bottom = 3,

        /// <summary>
        /// Indicates the legend should be hidden.
        /// </summary>
        [Display(Name = "LegendPlacementLocationEnumHidden", ResourceType = typeof(ChartSettingsCommonResources))]
        Hidden = 4,
    }
}
