/*
 * Converts stored grouping-choice entities to template models and back, always producing the most
 * specific type available: user-defined variable, then injection, then plain. Every model gets
 * IsIncluded and ChoiceType from its entity. Every entity built from a model is created with
 * IsEnabled set to true, whatever the model held.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Template
{
	/// <summary>
	/// Template model for a user-defined variable choice. It adds the variable key to the injection
	/// grouping type it inherits.
	/// </summary>
	public class UserDefinedVariableGroupingChoiceTemplateModel : InjectionGroupingChoiceTemplateModel
	{
		public string UserDefinedVariableKey { get; set; }
	}

	public static class GroupingChoiceTemplateMapper
	{
		/// <summary>
		/// Picks the model type from the entity's runtime type. The shared fields are set after the
		/// branch, so every branch gets them.
		/// </summary>
		public static GroupingChoiceTemplateModel MapToModel(GroupingChoiceEntity entity)
		{
			if (entity == null)
			{
				throw new ArgumentNullException(nameof(entity));
			}

			var userDefinedEntity = entity as UserDefinedVariableGroupingChoiceEntity;
			var injectionEntity = entity as InjectionGroupingChoiceEntity;

			GroupingChoiceTemplateModel model;
			// The user-defined case is tested first so that its variable key is kept, even when
			// the entity also matches the injection cast.
			if (userDefinedEntity != null)
			{
				model = new UserDefinedVariableGroupingChoiceTemplateModel
				{
					InjectionGroupingType = userDefinedEntity.InjectionGroupingType,
					UserDefinedVariableKey = userDefinedEntity.UserDefinedVariableKey,
				};
			}
			else if (injectionEntity != null)
			{
				model = new InjectionGroupingChoiceTemplateModel
				{
					InjectionGroupingType = injectionEntity.InjectionGroupingType,
				};
			}
			else
			{
				model = new GroupingChoiceTemplateModel();
			}

			model.IsIncluded = entity.IsIncluded;
			model.ChoiceType = entity.GroupingChoiceType;

			return model;
		}

		/// <summary>
		/// Inverse of MapToModel. The model's runtime type decides which entity constructor
		/// receives its fields.
		/// </summary>
		public static GroupingChoiceEntity MapToEntity(GroupingChoiceTemplateModel model)
		{
			if (model == null)
			{
				throw new ArgumentNullException(nameof(model));
			}

			// Order matters: a UserDefinedVariableGroupingChoiceTemplateModel is also an
			// InjectionGroupingChoiceTemplateModel. Testing the injection cast first would build
			// an injection entity and drop UserDefinedVariableKey.
			var userDefinedModel = model as UserDefinedVariableGroupingChoiceTemplateModel;
			if (userDefinedModel != null)
			{
				return new UserDefinedVariableGroupingChoiceEntity(userDefinedModel.IsIncluded, userDefinedModel.ChoiceType, userDefinedModel.InjectionGroupingType, userDefinedModel.UserDefinedVariableKey)
				{
					IsEnabled = true,
				};
			}

			var injectionModel = model as InjectionGroupingChoiceTemplateModel;
			if (injectionModel != null)
			{
				return new InjectionGroupingChoiceEntity(injectionModel.IsIncluded, injectionModel.ChoiceType, injectionModel.InjectionGroupingType)
				{
					IsEnabled = true,
				};
			}

			return new GroupingChoiceEntity(model.IsIncluded, model.ChoiceType)
			{
				IsEnabled = true,
			};
		}
	}
}
