/*
 * Builds an EpitopeBinningAlignmentsModel from a stored AlignmentsEntity. It creates one list of
 * candidate alignment models for each axis selection held in the entity, using the shared
 * AlignmentsModelFactory. The two normalize lists come from CreateNormalizeAlignmentModels and
 * differ only in their entity source and final flag.
 */
using System.Collections.ObjectModel;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Sensorgram
{
	public static class EpitopeBinningAlignmentsModelFactory
	{
		public static EpitopeBinningAlignmentsModel Create(AlignmentsEntity entity, IPreferredAlignments preferredAlignments, bool isNormalizationFeatureAvailable)
		{
			ReadOnlyCollection<AlignmentModel> xAxisAlignmentModels = AlignmentsModelFactory.CreateAlignmentModels(entity.SelectedXAxisAlignment, preferredAlignments);
			ReadOnlyCollection<AlignmentModel> yAxisAlignmentZeroModels = AlignmentsModelFactory.CreateAlignmentModels(entity.SelectedYAxisAlignmentZero, preferredAlignments);
			ReadOnlyCollection<AlignmentModel> yAxisAlignmentNormalizeModels = AlignmentsModelFactory.CreateNormalizeAlignmentModels(entity.SelectedYAxisAlignmentNormalize, preferredAlignments, true);
			ReadOnlyCollection<AlignmentModel> yAxisAlignmentNormalizeZeroModels = AlignmentsModelFactory.CreateNormalizeAlignmentModels(entity.SelectedYAxisAlignmentNormalizeZero, preferredAlignments, false);

			// The constructor expects normalize-zero models before normalize models, which is the
			// order the lists are passed here.
			EpitopeBinningAlignmentsModel model = new EpitopeBinningAlignmentsModel(entity, xAxisAlignmentModels, yAxisAlignmentZeroModels, yAxisAlignmentNormalizeZeroModels, yAxisAlignmentNormalizeModels, preferredAlignments, isNormalizationFeatureAvailable);
			
			return model;
		}
	}
}
