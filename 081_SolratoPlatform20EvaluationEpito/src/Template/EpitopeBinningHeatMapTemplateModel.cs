using System.ComponentModel.DataAnnotations;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.Filtering;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.Sorting;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Selection;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Template
{
    /// <summary>
    /// A class representing the saveable epitope binning heat map settings model as a template.
    /// </summary>
    public class EpitopeBinningHeatMapTemplateModel
    {
        /// <summary>
        /// Gets or sets the selection mirroring setting for the heat map.
        /// </summary>
        [Required]
        public EpitopeBinningHeatMapSelectionMirroringSetting SelectionMirroringSetting { get; set; }
        /// <summary>
        /// Gets or sets the selection toggle setting for the heat map.
        /// </summary>
        [Required]
        public EpitopeBinningHeatMapSelectionToggleSetting SelectionToggleSetting { get; set; }
        /// <summary>
        /// Gets or sets the sorting type.
        /// </summary>
        [Required]
        public HeatMapSortingType SortingSetting { get; set; }
        /// <summary>
        /// Gets or sets the filtering type.
        /// </summary>
        [Required]
        public HeatMapFilterType FilterSetting { get; set; }
        /// <summary>
        /// Gets or sets the source of the selected sorting or filtering column.
        /// </summary>
        public CurveSourceTemplateModel SelectedMetadataSourceColumn { get; set; }
    }
}
