/*
 * Holds a parameter template's name, fit kind and start value expression, and maps it to and from
 * the persisted item entity by enum member name. Apply copies the fit and start value onto an
 * evaluation's TemplateParameterItem. It requires all three arguments to be non-null and the two
 * names to be equal. Other item fields, such as unit or format, are not part of the template and
 * stay unchanged.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Parameters;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters.Template
{
	public class TemplateParameterItemTemplateModel
	{
		public string Name { get; set; }
		public ParameterFitPublic Fit { get; set; }
		public string StartValueExpression { get; set; }
	}

	internal static class TemplateParameterItemTemplateMapper
	{
		public static TemplateParameterItemTemplateModel MapToModel(TemplateParameterItemEntity entity)
		{
			return new TemplateParameterItemTemplateModel
			{
				Fit = EnumConverter.MapByName<ParameterFitPublic>(entity.Fit),
				Name = entity.Name,
				StartValueExpression = entity.StartValueExpression
			};
		}

		public static TemplateParameterItemEntity MapToEntity(TemplateParameterItemTemplateModel model)
		{
			return new TemplateParameterItemEntity
			{
				Fit = EnumConverter.MapByName<ParameterFitDal>(model.Fit),
				Name = model.Name,
				StartValueExpression = model.StartValueExpression
			};
		}
	}

	internal static class TemplateParameterItemTemplateApplier
	{
		public static void Apply(TemplateParameterItemTemplateModel templateModel, TemplateParameterItem evaluationModel, IEvaluationTemplateLogger logger)
		{
			if (templateModel == null)
			{
				throw new ArgumentNullException("templateModel");
			}

			if (evaluationModel == null)
			{
				throw new ArgumentNullException("evaluationModel");
			}

			if (logger == null)
			{
				throw new ArgumentNullException("logger");
			}

			// The comparison is ordinal, so it is case-sensitive: "Kd" against "kd" throws, and
			// template values are never copied onto a parameter with a different name.
			if (!string.Equals(templateModel.Name, evaluationModel.Name, StringComparison.Ordinal))
			{
				throw new InvalidOperationException("Parameter names do not match.");
			}

			// FitPublic and StartValueExpression write into the item's underlying entity, so the
			// change lands in whatever collection holds that entity.
			evaluationModel.FitPublic = templateModel.Fit;
			evaluationModel.StartValueExpression = templateModel.StartValueExpression;
		}
	}
}
