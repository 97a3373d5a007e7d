using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity.Immobilization
{
	/// <summary>
	/// This is an immobilization method with its specific properties only.
	/// Immobilization method is a container and as such inherits its properties from the type of base class.
	/// </summary>
	[DataContract]
	public class ImmobilizationMethod : Method
	{
		/// <summary>
		/// Value chip settings are stored for in order to get notified when chip changes.
		/// </summary>
		[DataMember]
		public string StoredChip { get; set; }

        /// <summary>
        /// Use custom mode for final approval in safe run
        /// </summary>
        [DataMember]
        public bool IsCustomMode { get; set; }
	}
}
