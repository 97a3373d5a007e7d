using System.ComponentModel.DataAnnotations;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Binning;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Template
{
    /// <summary>
    /// Class representing the saveable epitope binning bin settings model as a template.
    /// </summary>
    public class EpitopeBinningBinSettingsTemplateModel
    {
        /// <summary>
        /// Gets or sets a value indicating how should epitope binning perform binning based on the acceptance criteria. 
        /// </summary>
        [Required]
        public EpitopeBinningBinAcceptanceCriteria BinAcceptanceCriteria { get; set; }

        /// <summary>
        /// Gets or sets a value indicating how should epitope binning treat uncertain as.
        /// </summary>
        [Required]
        public EpitopeBinningTreatUncertainAsOption UncertainHandling { get; set; }
    }
}
