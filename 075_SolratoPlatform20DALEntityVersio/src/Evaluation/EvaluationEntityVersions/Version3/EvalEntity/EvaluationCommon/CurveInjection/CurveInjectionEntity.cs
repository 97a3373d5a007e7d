/*
 * Defines an injection reference made of a type and an index, and a DataContract-serialized
 * wrapper that adds a sub-injection index and count. Only the wrapper carries DataContract
 * attributes.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveInjection
{
#pragma warning disable 618, CS1591
	[DataContract]
	public class InjectionTypeAndIndexAndSubIndexEntity
	{
		/// <summary>
		/// Keeps the given type-and-index entity by reference alongside the sub-injection position
		/// and count.
		/// </summary>
		public InjectionTypeAndIndexAndSubIndexEntity(InjectionTypeAndIndexEntity injectionTypeAndIndexEntity, int subInjectionIndex, int subInjectionCount)
		{
			InjectionTypeAndIndexEntity = injectionTypeAndIndexEntity;
			SubInjectionIndex = subInjectionIndex;
			SubInjectionCount = subInjectionCount;
		}

		[DataMember]
		public InjectionTypeAndIndexEntity InjectionTypeAndIndexEntity { get; set; }

		[DataMember]
		public int SubInjectionIndex { get; set; }

		[DataMember]
		public int SubInjectionCount { get; set; }
	}

	/// <summary>
	/// A plain holder also used by curve filter sections and by the variable and response pair;
	/// Index defaults to 0.
	/// </summary>
	public class InjectionTypeAndIndexEntity
	{
		public InjectionTypeDal InjectionType { get; set; }
		public int Index { get; set; }
	}
#pragma warning restore 618, CS1591
}
