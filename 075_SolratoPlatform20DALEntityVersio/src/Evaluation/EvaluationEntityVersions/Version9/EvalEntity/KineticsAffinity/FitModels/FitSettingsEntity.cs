using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.KineticsAffinity.Parameters;
using System.Xml.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.KineticsAffinity.Settings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.KineticsAffinity.FitModels
{
    /// <summary>
    /// The model definition used for a fit. Identifier is the stable key that SeriesEntity's
    /// selected-model fields refer to.
    /// </summary>
    public class FitSettingsEntity
    {
        /// <summary>
        /// Gets or sets the identifier of the model (not user editable).
        /// </summary>
        public string Identifier { get; set; }

        /// <summary>
        /// Gets or sets the name of the fit model (user editable).
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the purpose of the fit; kinetics, affinity or user defined.
        /// </summary>
        public FitPurposeDal FitPurpose { get; set; }

        /// <summary>
        /// Gets or sets the fit model description (user editable).
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the type of the model; User Defined (custom) or one of the prebuilt models.
        /// </summary>
        public ModelTypeDal ModelType { get; set; }

        /// <summary>
        /// Gets or sets the expression of the user defined model.
        /// </summary>
        public string Expression { get; set; }

        /// <summary>
        /// Gets or sets the paramater in the user defined model expression that is the X-value; response or concentration.
        /// </summary>
        public string Variable { get; set; }

        /// <summary>
        /// Gets or sets the expected injection type; single injection or co-injection.
        /// </summary>
        public ParameterInjection Injection { get; set; }

        /// <summary>
        /// Gets or sets a collection of template parameters used in the fit.
        /// </summary>
        public TemplateParameterCollectionEntity TemplateParameters { get; set; }

        /// <summary>
        /// Gets or sets a collection of report parameters used in the fit.
        /// </summary>
        public ReportParameterCollectionEntity ReportParameters { get; set; }

        /// <summary>
        /// Gets or sets the way curves are grouped, i.e. by title of concentration.
        /// </summary>
        public KineticGroupingModeDal GroupingMode { get; set; }

        ///<summary>
        /// Creates a copy of a curve fit settings.
        ///</summary>
        ///<returns>A new curve fit settings.</returns>
        public FitSettingsEntity Clone()
        {
            // The strings and enum values are safe to share. The two parameter collections below
            // are the only members deep-copied.
            var c = ((FitSettingsEntity)MemberwiseClone());
            // Without these two clones, editing the copy's parameters would change the original
            // fit settings. It throws if either collection is null.
            c.TemplateParameters = TemplateParameters.Clone();
            c.ReportParameters = ReportParameters.Clone();
            return c;
        }
    }
}
