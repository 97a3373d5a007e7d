/*
 * Converts grouping settings between the stored GroupingEntity and the template model, delegating
 * each choice to GroupingChoiceTemplateMapper. Loading keeps only enabled choices, while saving
 * writes every choice the model holds. As a result, disabled entries in an entity do not survive a
 * load followed by a save.
 */
using System;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Template
{
	public static class GroupingTemplateMapper
	{
		public static GroupingTemplateModel MapToModel(GroupingEntity entity)
		{
			if (entity == null)
			{
				throw new ArgumentNullException(nameof(entity));
			}

			var model = new GroupingTemplateModel
			{
				GroupingChoices = entity.GroupingChoices
										.Where(c => c.IsEnabled)
										.Select(GroupingChoiceTemplateMapper.MapToModel).ToList()
			};

			return model;
		}

		public static GroupingEntity MapToEntity(GroupingTemplateModel model)
		{
			if (model == null)
			{
				throw new ArgumentNullException(nameof(model));
			}

			var entity = new GroupingEntity();

			// Choices are appended to the collection the new entity already exposes, in the
			// model's order.
			entity.GroupingChoices.AddRange(
				model.GroupingChoices.Select(GroupingChoiceTemplateMapper.MapToEntity));

			return entity;
		}
	}
}
