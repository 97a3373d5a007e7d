/*
 * Converts a series template between its stored entity form and the template model, in both
 * directions. The purpose is converted by name between the model enum and the entity enum, so both
 * enums must keep matching member names. Fit entries are mapped one by one and keep their order.
 * On the model side they are appended to the list created by the SeriesTemplateModel constructor,
 * because FitCollection has no public setter.
 */
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.BlankSubtraction.Template;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels.Template;
using KineticsAffinity = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.Template
{
	internal static class SeriesTemplateMapper
	{
		public static SeriesTemplateModel MapToModel (KineticsAffinity.Settings.SeriesEntity entity)
		{
			SeriesTemplateModel mappedModel = new SeriesTemplateModel {
				GroupId = entity.GroupKey,
				KineticsAffinityPurpose = EnumConverter.MapByName<KineticsAffinityPurpose> (entity.KineticsAffinityPurpose),
				SelectedAffinityFittingModelIdentifier = entity.SelectedAffinityFittingModelIdentifier,
				SelectedKineticsFittingModelIdentifier = entity.SelectedKineticsFittingModelIdentifier,
				AffinityRange = AffinityRangeTemplateMapper.MapToModel (entity.AffinityRange),
				BlankSubtractionSettings = KineticsAffinityBlankSubtractionSettingsTemplateMapper.MapToModel (entity.BlankSubtractionSettings)
			};
			// If the entity's FitCollection is null, Select throws ArgumentNullException here.
			mappedModel.FitCollection.AddRange (entity.FitCollection.Select (FitTemplateMapper.MapToModel));
			return mappedModel;
		}

		public static KineticsAffinity.Settings.SeriesEntity MapToEntity (SeriesTemplateModel model)
		{
			return new KineticsAffinity.Settings.SeriesEntity () {
			GroupKey  = model.GroupId,
			KineticsAffinityPurpose = EnumConverter.MapByName<KineticsAffinity.Settings.KineticsAffinityPurposeDal> (model.KineticsAffinityPurpose),
			SelectedAffinityFittingModelIdentifier = model.SelectedAffinityFittingModelIdentifier,
			SelectedKineticsFittingModelIdentifier = model.SelectedKineticsFittingModelIdentifier,
			AffinityRange = AffinityRangeTemplateMapper.MapToEntity (model.AffinityRange),
			BlankSubtractionSettings = KineticsAffinityBlankSubtractionSettingsTemplateMapper.MapToEntity (model.BlankSubtractionSettings),
			FitCollection = model.FitCollection.Select (FitTemplateMapper.MapToEntity).ToList()
			};
		}
	}
}
