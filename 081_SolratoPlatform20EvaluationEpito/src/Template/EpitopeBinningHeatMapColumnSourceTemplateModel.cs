using System.ComponentModel.DataAnnotations;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Template
{
    /// <summary>
    /// Represents a template for a curve source for a Epitope Binning Heat map.
    /// </summary>
    public class EpitopeBinningHeatMapColumnSourceTemplateModel : CurveSourceTemplateModel
    {
        /// <summary>
        /// Gets or sets the type of the column.
        /// </summary>
        [Required]
        public EpitopeBinningHeatMapColumnTemplateType ColumnType { get; set; }
    }
}
