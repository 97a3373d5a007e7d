using System.ComponentModel.DataAnnotations;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.BinChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Template
{
    /// <summary>
    /// Class representing the saveable bin chart settings model and the bin chart metadata selection model as a template.
    /// </summary>
    public class EpitopeBinningBinChartTemplateModel
    {
        /// <summary>
        /// Gets or sets a value indicating whether the connection layer is visible in the bin chart.
        /// </summary>
        [Required]
        public bool IsConnectionLayerVisible { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the toggling selection is turned on in the bin chart.
        /// </summary>
        [Required]
        public bool IsToggleSelection { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the tag layer is visible in the bin chart.
        /// </summary>
        [Required]
        public bool IsTagLayerVisible { get; set; }

        /// <summary>
        /// Gets or sets the antibody ordering of the bin chart.
        /// </summary>
        [Required]
        public BinChartAntibodyOrder AntibodyOrder { get; set; }

        /// <summary>
        /// Gets or sets the selected columns to be displayed in the tag layer of the bin chart.
        /// </summary>
        public CurveSourceTemplateModel SelectedMetadataSource { get; set; }
        
        /// <summary>
        /// Gets or sets the placement location for legend in bin chart.
        /// </summary>
        [Required]
        public LegendPlacementLocation LegendPlacementLocation { get; set; }
    }
}
