/*
 * Method subtype that also stores a chip name, a custom-mode flag and an analysis temperature kept
 * in a private field; Method lists it as a known type.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization
{
	[DataContract]
	public class ImmobilizationMethod : Method
	{
		#region nested members

		private int _analysisTemerature;

		[DataMember]
		public string StoredChip { get; set; }
		[DataMember]
		public bool IsCustomMode { get; set; }

		[DataMember]
		public int AnalysisTemperature
		{
			get { return _analysisTemerature; }
			set { _analysisTemerature = value; }
		}
		#endregion		
	}
}
