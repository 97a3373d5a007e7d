/*
 * Converts on/off-rate settings between the stored entity and the template model, in both
 * directions and field by field. Charts, captions and data labels are handed to their shared
 * mappers. The colour-by choice is the only field translated by a result-table column mapper, from
 * its stored form to an IResultTableColumn and back. The two methods mirror each other, so a field
 * added to one must also be added to the other to survive a round trip.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.Template;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable;
using KineticsAffinity = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.Template
{
	internal static class OnOffRateTemplateMapper
	{
		/// <summary>
		/// A single mapper instance, created when the type is initialised and shared by all calls.
		/// </summary>
		private static readonly KineticResultTableColumnMapper ColumnMapper = new KineticResultTableColumnMapper();

		public static OnOffRateTemplateModel MapToModel (KineticsAffinity.Settings.OnOffRateEntity entity)
		{
			// The entity is not checked for null, so a null argument throws NullReferenceException
			// when its first property is read.
			return new OnOffRateTemplateModel {
				KineticsChartSettings = ChartSettingsTemplateMapper.MapToModel (entity.KineticsChartSettings),
				AffinityChartSettings = ChartSettingsTemplateMapper.MapToModel (entity.AffinityChartSettings),
				SelectedColorByChoice = ColumnMapper.ModelRepresentation (entity.SelectedColorByChoice),
				AffinityChartCaption = ChartCaptionTemplateMapper.MapToModel (entity.AffinityChartCaption),
				KineticsChartCaption = ChartCaptionTemplateMapper.MapToModel (entity.KineticsChartCaption),
				KineticsDataLabels = DataLabelsTemplateMapper.MapToModel (entity.KineticsDataLabels),
				AffinityDataLabels = DataLabelsTemplateMapper.MapToModel (entity.AffinityDataLabels)
			};
		}

		public static KineticsAffinity.Settings.OnOffRateEntity MapToEntity (OnOffRateTemplateModel model)
		{
			// Same set of fields as MapToModel, converted in the opposite direction.
			return new KineticsAffinity.Settings.OnOffRateEntity {
				KineticsChartSettings = ChartSettingsTemplateMapper.MapToEntity (model.KineticsChartSettings),
				AffinityChartSettings = ChartSettingsTemplateMapper.MapToEntity(model.AffinityChartSettings),
				SelectedColorByChoice = ColumnMapper.EntityRepresentation(model.SelectedColorByChoice),
				AffinityChartCaption = ChartCaptionTemplateMapper.MapToEntity(model.AffinityChartCaption),
				KineticsChartCaption = ChartCaptionTemplateMapper.MapToEntity(model.KineticsChartCaption),
				KineticsDataLabels = DataLabelsTemplateMapper.MapToEntity(model.KineticsDataLabels),
				AffinityDataLabels = DataLabelsTemplateMapper.MapToEntity(model.AffinityDataLabels),
			};
		}
	}
}
