/*
 * Stores one fitting model of a series as two halves: FitSettingsEntity describes the model
 * (identity, purpose, model type, expression, variable, injection, template and report parameters,
 * grouping mode), and FitResultsEntity keeps what the fit produced (validity, message, missing
 * parameters, chi-square, fitted parameters, U-value and quality-control results). Only the
 * settings half can be cloned, so a copy of a FitEntity made elsewhere shares its results object.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.Parameters;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.QualityControl;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.Settings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.FitModels
{
    public class FitEntity
    {
        public FitSettingsEntity Settings { get; set; }
        public FitResultsEntity Results { get; set; }
    }

    public class FitResultsEntity 
    {
        public bool IsValid { get; set; }

        public FitModelMessageDal Message { get; set; }

        public MissingParametersEntity MissingParameters { get; set; }

        public double Chi2 { get; set; }

        /// <summary>
        /// Initialization parameters, if not automatically set
        /// </summary>
        public List<ParameterEntity> FittedParameters { get; set; }

        public UValueResultsEntity UValueResults { get; set; }

        public QualityControlResultsEntity QualityControlResults { get; set; }
    }

    public class FitSettingsEntity
    {
        /// <summary>
        /// Returns a copy whose parameter collections are independent of this instance.
        /// MemberwiseClone first copies strings, enums and references, then both collections are
        /// replaced by their own Clone results. Template items also get their own FitOptions lists,
        /// so editing a parameter in the copy leaves the source unchanged. If TemplateParameters or
        /// ReportParameters is null, the call throws NullReferenceException.
        /// </summary>
        public FitSettingsEntity Clone()
        {
            var c = (FitSettingsEntity)MemberwiseClone();
            c.TemplateParameters = TemplateParameters.Clone();
            c.ReportParameters = ReportParameters.Clone();
            return c;
        }
        public string Identifier { get; set; }

        public string Name { get; set; }

        public FitPurposeDal FitPurpose { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Defines the type of the model
        /// </summary>
        public ModelTypeDal ModelType { get; set; }

        public string Expression { get; set; }
        public string Variable { get; set; }
        public ParameterInjection Injection { get; set; }
        public TemplateParameterCollectionEntity TemplateParameters { get; set; }
        public ReportParameterCollectionEntity ReportParameters { get; set; }
        public KineticGroupingModeDal GroupingMode { get; set; }
    }
}
