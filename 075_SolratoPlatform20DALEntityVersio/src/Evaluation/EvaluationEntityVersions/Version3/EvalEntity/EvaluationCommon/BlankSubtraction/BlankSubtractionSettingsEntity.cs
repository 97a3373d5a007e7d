#region Using directives

using System.Diagnostics.CodeAnalysis;

#endregion

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.BlankSubtraction
{
	/// <summary>
	/// The selected search scope, search dimension and blank key used for blank subtraction.
	/// </summary>
	public class BlankSubtractionSettingsEntity
	{
		[SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Global")]
		public BlankDefinitionSearchScopeDal SelectedBlankDefinitionSearchScope { get; set; }

		[SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Global")]
		public BlankDefinitionSearchDimensionDal SelectedBlankDefinitionSearchDimension { get; set; }

		[SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Global")]
		public BlankDefinitionTypeKeyEntity SelectedBlankDefinitionTypeKey { get; set; }
	}
}
