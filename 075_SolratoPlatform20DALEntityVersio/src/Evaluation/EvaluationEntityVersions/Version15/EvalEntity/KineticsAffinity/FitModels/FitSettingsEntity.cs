using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Parameters;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Settings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.FitModels
{
    /// <summary>
    /// Serialization partner for the <see cref="FitSettings"/> value object.
    /// Needs to be manually maintained whenever the value object class <see cref="FitSettings"/> changes.
    /// An instance of this class is persisted by the FitEntity.
    /// </summary>	
    public class FitSettingsEntity
    {
        /// <summary>
        /// Gets or sets the Identifier.
        /// </summary>
        public string Identifier { get; set; }

        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// Gets or sets the FitPurpose.
        /// </summary>
        public FitPurposeDal FitPurpose { get; set; }
        
        /// <summary>
        /// Gets or sets the Description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the model Type, see <see cref="ModelTypeDal"/> for details.
        /// </summary>	  
        public ModelTypeDal ModelType { get; set; }
        
        /// <summary>
        /// Gets or sets the Expression.
        /// </summary>
        public string Expression { get; set; }
        
        /// <summary>
        /// Gets or sets the Variable.
        /// </summary>
        public string Variable { get; set; }
        
        /// <summary>
        /// Gets or sets the Injection, see <see cref="ParameterInjection"/> for details.
        /// </summary>	  
        public ParameterInjection Injection { get; set; }
        
        /// <summary>
        /// Gets or sets the templateParameters, see <see cref="TemplateParameterCollectionEntity"/> for details.
        /// </summary>	  
        public TemplateParameterCollectionEntity TemplateParameters { get; set; }
        
        /// <summary>
        /// Gets or sets the ReportParameters, see <see cref="ReportParameterCollectionEntity"/> for details.
        /// </summary>	  
        public ReportParameterCollectionEntity ReportParameters { get; set; }
        
        /// <summary>
        /// Gets or sets the current KineticsGroupingMode.
        /// </summary>
        public KineticGroupingModeDal GroupingMode { get; set; }

        /// <summary>Clone</summary>
        /// <returns>Deep copy of this instance.</returns>
        public FitSettingsEntity Clone()
        {
            // The memberwise copy shares the two parameter collections, so each is replaced with a
            // clone on the next lines. TemplateParameters and ReportParameters must both be
            // non-null, or Clone throws a NullReferenceException.
            var c = (FitSettingsEntity) MemberwiseClone();
            c.TemplateParameters = TemplateParameters.Clone();
            c.ReportParameters = ReportParameters.Clone();
            return c;
        }
    }
}
