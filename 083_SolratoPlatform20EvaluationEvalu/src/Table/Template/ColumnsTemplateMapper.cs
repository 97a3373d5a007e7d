/*
 * Converts in both directions between a stored columns entity and the editable columns template
 * model. It copies the column list and the sort order, and hands each individual curve source to
 * the supplied CurveSourceTemplateMapper. A null entity or model throws ArgumentNullException
 * before anything is built.
 */
using System;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template;
using ColumnsEntity = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table.ColumnsEntity;
using TableColumnsEntity = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table.ColumnsEntity;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template
{
	public static class ColumnsTemplateMapper
	{
		public static ColumnsTemplateModel MapToModel(ColumnsEntity entity, CurveSourceTemplateMapper mapper)
		{
			if (entity == null)
			{
				throw new ArgumentNullException(nameof(entity));
			}
			ColumnsTemplateModel columnsTemplateModel = new ColumnsTemplateModel();
			columnsTemplateModel.Columns.AddRange(entity.Columns.Select(mapper.MapToModel));
			// Sort entries keep their order, Inverted is copied unchanged, and only the source
			// goes through the mapper.
			columnsTemplateModel.SortOrder.AddRange(entity.SortOrder.Select(sort => new SortOrderTemplateModel()
			{
				Source = mapper.MapToModel(sort.Source),
				Inverted = sort.Inverted
			}));
			return columnsTemplateModel;
		}

		public static TableColumnsEntity MapToEntity(ColumnsTemplateModel model, CurveSourceTemplateMapper mapper)
		{
			if (model == null)
			{
				throw new ArgumentNullException(nameof(model));
			}

			var entity = new TableColumnsEntity();

			// Columns is a List<object>, so Cast throws InvalidCastException if any non-null
			// element is not a CurveSourceTemplateModel.
			entity.Columns.AddRange(model.Columns.Cast<CurveSourceTemplateModel>().Select(mapper.MapToEntity));
			entity.SortOrder.AddRange(model.SortOrder.Select(sort => new SortOrderEntity()
			{
				Source = mapper.MapToEntity(sort.Source),
				Inverted = sort.Inverted
			}));
			return entity;
		}
	}
}
