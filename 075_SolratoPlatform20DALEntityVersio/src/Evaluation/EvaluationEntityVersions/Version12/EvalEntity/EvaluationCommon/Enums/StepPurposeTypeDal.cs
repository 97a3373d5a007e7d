/*
 * Lists the purposes an analysis step can have, valued 0 to 9, as data contract members.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Enums
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum StepPurposeTypeDal
	{
		/// <summary>
		/// None is 0, so an unset field of this type reads as None.
		/// </summary>
		[EnumMember]
		None = 0,
		[EnumMember]
		Startup = 1,
		[EnumMember]
		Analysis = 2,
		[EnumMember]
		SolventCorrection = 3,
		[EnumMember]
		RmaxControl = 4,
		[EnumMember]
		ChannelNormalization = 5,
		[EnumMember]
		Conditioning = 6,
		[EnumMember]
		General = 7,
		[EnumMember]
		Immobilization = 8,
		[EnumMember]
		Calibration = 9,
	}
}
