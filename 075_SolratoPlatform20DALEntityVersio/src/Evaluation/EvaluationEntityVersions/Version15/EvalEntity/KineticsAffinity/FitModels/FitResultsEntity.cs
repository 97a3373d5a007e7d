using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Parameters;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.QualityControl;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.FitModels
{
    /// <summary>
    /// Serialization partner for the <see cref="FitResults"/> contract.
    /// Needs to be manually maintained whenever the value object class <see cref="FitResults"/> changes.
    /// An instance of this class is persisted by the FitEntity.
    /// </summary>	
    public class FitResultsEntity
    {
        /// <summary>
        /// Gets or sets a value indicating whether the fit results are valid.
        /// </summary>
        public bool IsValid { get; set; }

        /// <summary>
        /// Gets or sets the fit model message, see <see cref="FitModelMessageDal"/> for details.
        /// </summary>
        public FitModelMessageDal Message { get; set; }

        /// <summary>
        /// Gets or sets the list of missing parameters, see <see cref="MissingParametersEntity"/>.
        /// </summary> 
        public MissingParametersEntity MissingParameters { get; set; }

        /// <summary>
        /// Gets or sets the chi^2.
        /// </summary>
        public double Chi2 { get; set; }

        /// <summary>
        /// Gets or sets the fitted parameters, see <see cref="ParameterEntity"/>. 
        /// </summary>
        public List<ParameterEntity> FittedParameters { get; set; }

        /// <summary>
        /// Gets or sets the u-value results, see <see cref="UValueResultsEntity"/>.
        /// </summary> 
        public UValueResultsEntity UValueResults { get; set; }

        /// <summary>
        /// Gets or sets the quality control results, see <see cref="QualityControlResultsEntity"/>.
        /// </summary>  
        public QualityControlResultsEntity QualityControlResults { get; set; }
    }
}
