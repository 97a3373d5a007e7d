/*
 * Two property bags for blank subtraction settings. BlankSubtractionSettingsEntity records the
 * selected search scope and search dimension. It also holds a BlankDefinitionTypeKeyEntity, which
 * combines a definition type, a solution name and a concentration.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.BlankSubtraction
{
	public class BlankDefinitionTypeKeyEntity
	{
		public BlankDefinitionTypeDal BlankDefinitionType { get; set; }
		public string Solution { get; set; }
		public float Concentration { get; set; }
	}

	public class BlankSubtractionSettingsEntity
	{
		public BlankDefinitionSearchScopeDal SelectedBlankDefinitionSearchScope { get; set; }
		public BlankDefinitionSearchDimensionDal SelectedBlankDefinitionSearchDimension { get; set; }
		public BlankDefinitionTypeKeyEntity  SelectedBlankDefinitionTypeKey { get; set; }
	}
}
