/*
 * Extends Method with a stored chip, a custom mode flag and an analysis temperature.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.Immobilization
{
	[DataContract]
	public class ImmobilizationMethod : Method
	{
		/// <summary>
		/// Backing field for AnalysisTemperature; the property only reads and writes it.
		/// </summary>
		private int _analysisTemerature;

		[DataMember]
		public string StoredChip { get; set; }

		[DataMember]
		public bool IsCustomMode { get; set; }

		[DataMember]
		public int AnalysisTemperature {
			get { return _analysisTemerature; }
			set { _analysisTemerature = value; }
		}
	}
}
