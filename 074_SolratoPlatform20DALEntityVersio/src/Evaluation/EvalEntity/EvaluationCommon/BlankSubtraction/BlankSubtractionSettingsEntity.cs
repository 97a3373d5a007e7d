/*
 * Groups the chosen blank definition search scope, search dimension and type key; the key is null
 * until assigned.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.BlankSubtraction
{
	public class BlankSubtractionSettingsEntity
	{
		public BlankDefinitionSearchScopeDal SelectedBlankDefinitionSearchScope { get; set; }
		public BlankDefinitionSearchDimensionDal SelectedBlankDefinitionSearchDimension { get; set; }
		public BlankDefinitionTypeKeyEntity SelectedBlankDefinitionTypeKey { get; set; }
	}
}
