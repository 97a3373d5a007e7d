using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.Parameters;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.FitModels
{
    /// <summary>
    /// Model definition and result of a fit operation
    /// </summary>
    /// <remarks>Added in version 12.0</remarks>
    public class FitEntity
    {
        /// <summary>
        /// Model settings
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public FitSettingsEntity Settings { get; set; }

        /// <summary>
        /// Fit results
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public FitResultsEntity Results { get; set; }
    }

    /// <summary>
    /// Model results
    /// </summary>
    /// <remarks>Added in version 12.0</remarks>
    public class FitResultsEntity
    {
        /// <summary>
        /// Model is valid or not
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public bool IsValid { get; set; }

        /// <summary>
        /// Description of model results
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public FitModelMessageDal Message { get; set; }

        /// <summary>
        /// Missing parameters if any
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public MissingParametersEntity MissingParameters { get; set; }

        /// <summary>
        /// Chi2 test  value
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public double Chi2 { get; set; }

        /// <summary>
        /// Collection of parameters
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public List<ParameterEntity> FittedParameters { get; set; }
    }

    /// <summary>
    /// Settings for fit
    /// </summary>
    /// <remarks>Added in version 12.0</remarks>
    public class FitSettingsEntity
    {
        /// <summary>
        /// A Guid identifier of the fit
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public string Identifier { get; set; }

        /// <summary>
        /// Name of this fit instance
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public string Name { get; set; }

        /// <summary>
        /// Model Purpose
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public FitPurposeDal FitPurpose { get; set; }

        /// <summary>
        /// Description of model
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public string Description { get; set; }

        /// <summary>
        /// Model type
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public ModelTypeDal ModelType { get; set; }

        /// <summary>
        /// Model equation
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public string Expression { get; set; }

        /// <summary>
        /// Independent variable in model
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public string Variable { get; set; }

        /// <summary>
        /// Injection type to model
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public ParameterInjection Injection { get; set; }

        /// <summary>
        /// Collection of template parameters
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public TemplateParameterCollectionEntity TemplateParameters { get; set; }

        /// <summary>
        /// Collection of report paramteres
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public ReportParameterCollectionEntity ReportParameters { get; set; }
        /// <summary>
        /// Grouping mode for kinetics
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public Settings.KineticGroupingModeDal GroupingMode { get; set; }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public FitSettingsEntity Clone()
        {
            // Starts as a field-by-field copy, so the strings and value-type settings are copied,
            // and then the two parameter collections are replaced with deep copies. Without those
            // two lines, the clone and the original would share and co-edit the same template and
            // report parameter lists.
            FitSettingsEntity c = (FitSettingsEntity)MemberwiseClone();
            // Throws a NullReferenceException if TemplateParameters is null, and the same applies
            // to ReportParameters on the next line.
            c.TemplateParameters = TemplateParameters.Clone();
            c.ReportParameters = ReportParameters.Clone();
            return c;
        }
    }

    /// <summary>
    /// Missing template parameters
    /// </summary>
    /// <remarks>Added in version 12.0</remarks>
    public class MissingParametersEntity
    {
        /// <summary>
        /// Parameter names exist in template and startvalue table 
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public List<string> ParametersInInitialValuesTable { get; set; }

        /// <summary>
        /// Parameter names in template list but not in startvalue table 
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public List<string> ParametersNotInInitialValuesTable { get; set; }
    }
}
