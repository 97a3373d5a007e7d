namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels
{
    using System;
    using System.Collections.Generic;
    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Parameters;
    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.QualityControl;
    using Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings;

    /// <summary>
    /// Fit Entity. Handles all the fit information
    /// </summary>
    public class FitEntity
    {
        /// <summary>
        /// Gets or sets settings.
        /// </summary>
        public FitSettingsEntity Settings { get; set; }

        /// <summary>
        /// Gets or sets results.
        /// </summary>
        public FitResultsEntity Results { get; set; }
    }

    /// <summary>
    /// Fit Results. Handles all the fit results
    /// </summary>
    public class FitResultsEntity
    {
        /// <summary>
        /// Gets or sets isValid.
        /// </summary>
        public bool IsValid { get; set; }

        /// <summary>
        /// Gets or sets message.
        /// </summary>
        public FitModelMessageDal Message { get; set; }
        /// <summary>
        /// Gets or sets missingParameters.
        /// </summary>
        public MissingParametersEntity MissingParameters { get; set; }

        /// <summary>
        /// Gets or sets chi2.
        /// </summary>
        public double Chi2 { get; set; }
        /// <summary>
        /// Gets or sets fittedParameters.
        /// </summary>
        public List<ParameterEntity> FittedParameters { get; set; }
        /// <summary>
        /// Gets or sets uValueResults.
        /// </summary>
        public UValueResultsEntity UValueResults { get; set; }
        /// <summary>
        /// Gets or sets qualityControlResults.
        /// </summary>
        public QualityControlResultsEntity QualityControlResults { get; set; }
    }

    /// <summary>
    /// Fit Settings. Handles all the fit settings
    /// </summary>
    public class FitSettingsEntity
    {
        /// <summary>
        /// Gets or sets identifier.
        /// </summary>
        public string Identifier { get; set; }
        /// <summary>
        /// Gets or sets name.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Gets or sets fitPurpose.
        /// </summary>
        public FitPurposeDal FitPurpose { get; set; }

        /// <summary>
        /// Gets or sets description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets modelType.
        /// </summary>
        public ModelTypeDal ModelType { get; set; }

        /// <summary>
        /// Gets or sets expression.
        /// </summary>
        public string Expression { get; set; }

        /// <summary>
        /// Gets or sets variable.
        /// </summary>
        public string Variable { get; set; }

        /// <summary>
        /// Gets or sets injection.
        /// </summary>
        public ParameterInjection Injection { get; set; }
        /// <summary>
        /// Gets or sets templateParameters.
        /// </summary>
        public TemplateParameterCollectionEntity TemplateParameters { get; set; }
        /// <summary>
        /// Gets or sets reportParameters.
        /// </summary>
        public ReportParameterCollectionEntity ReportParameters { get; set; }

        /// <summary>
        /// Gets or sets groupingMode.
        /// </summary>
        public KineticGroupingModeDal GroupingMode { get; set; }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>FitSettingsEntity.</returns>
        public FitSettingsEntity Clone()
        {
            // The shallow copy keeps Identifier, Name, expressions, enums and Injection. The clone
            // shares the Injection reference with the source.
            var clone = (FitSettingsEntity)MemberwiseClone();
            // TemplateParameters is replaced with its own copy so that edits to template
            // parameters on the clone do not show through in this instance. A null
            // TemplateParameters throws here, before ReportParameters is reached.
            clone.TemplateParameters = TemplateParameters.Clone();
            // ReportParameters gets the same treatment. Both collections must be non-null for
            // Clone to succeed.
            clone.ReportParameters = ReportParameters.Clone();
            return clone;
        }
    }
}
