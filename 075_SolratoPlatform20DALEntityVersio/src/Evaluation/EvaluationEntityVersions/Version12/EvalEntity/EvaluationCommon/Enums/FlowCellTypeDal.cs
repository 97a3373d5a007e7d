/*
 * Lists flow cell choices, single cells and subtracted pairs, as data contract members.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Enums
{
	using System.Runtime.Serialization;

	[DataContract()]
	public enum FlowCellTypeDal
	{
		[EnumMember] One = 0,
		[EnumMember] Two = 1,
		/// <summary>
		/// Integers are not cell numbers: TwoSubtractedWithOne is 2, while Three is 3.
		/// </summary>
		[EnumMember] TwoSubtractedWithOne = 2,
		[EnumMember] Three = 3,
		[EnumMember] Four = 4,
		[EnumMember] FourSubtractedWithThree = 5,
		[EnumMember] ThreeSubtractedWithOne = 6,
		[EnumMember] FourSubtractedWithOne = 7
	}
}
