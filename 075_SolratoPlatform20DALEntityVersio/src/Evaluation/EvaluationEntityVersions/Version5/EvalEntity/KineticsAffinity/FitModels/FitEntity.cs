/*
 * Holds one model fit as plain data: the settings that define the model and its parameters, and
 * the results of running it. FitSettingsEntity.Clone gives a copy whose template and report
 * parameter collections can be edited without changing the original.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.KineticsAffinity.Parameters;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.KineticsAffinity.FitModels
{
    /// <summary>
    /// Fit.
    /// </summary>
    public class FitEntity
    {
        /// <summary>
        /// Gets or sets the settings.
        /// </summary>
        /// <value>The settings.</value>
        public FitSettingsEntity Settings { get; set; }

        /// <summary>
        /// Gets or sets the results.
        /// </summary>
        /// <value>The results.</value>
        public FitResultsEntity Results { get; set; }
    }

    /// <summary>
    /// Parameters is keyed by ParameterKeyEntity, which compares by key and parameter name rather
    /// than by reference. A lookup with a newly built key therefore finds an existing entry, and a
    /// null key matches an empty one.
    /// </summary>
    public class FitResultsEntity
    {
        public bool IsValid { get; set; }

        public FitModelMessageDal Message { get; set; }

        public MissingParametersEntity MissingParameters { get; set; }

        public double Chi2 { get; set; }

        public Dictionary<ParameterKeyEntity, FittedParameterItemEntity> Parameters { get; set; }
    }

    public class FitSettingsEntity
    {
        public string Identifier { get; set; }

        public string Name { get; set; }

        public FitPurposeDal FitPurpose { get; set; }

        public string Description { get; set; }

        public ModelTypeDal ModelType { get; set; }

        public string Expression { get; set; }

        public string Variable { get; set; }

        public ParameterInjection Injection { get; set; }

        public TemplateParameterCollectionEntity TemplateParameters { get; set; }

        public ReportParameterCollectionEntity ReportParameters { get; set; }

        public Settings.KineticGroupingModeDal GroupingMode { get; set; }

        /// <summary>
        /// MemberwiseClone copies every field as it stands, so strings and value fields are taken
        /// over directly. The two parameter collections are then replaced by their own Clone
        /// results, so both must be non-null before calling. Any other reference-typed field, such
        /// as Injection, stays shared with the original.
        /// </summary>
        public FitSettingsEntity Clone()
        {
            var clone = (FitSettingsEntity)this.MemberwiseClone();
            clone.TemplateParameters = TemplateParameters.Clone();
            clone.ReportParameters = ReportParameters.Clone();
            return clone;
        }
    }

    public class MissingParametersEntity
    {
        public List<string> ParametersInInitialValuesTable { get; set; }

        public List<string> ParametersNotInInitialValuesTable { get; set; }
    }
}
