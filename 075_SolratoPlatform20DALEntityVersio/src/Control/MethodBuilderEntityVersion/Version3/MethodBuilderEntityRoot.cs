/*
 * Holds the top-level entities of a version 3 method-builder document: a Method and an
 * ImmobilizationMethod. Both are added to what the shared EntityRoot base already carries.
 */
using Solrato.Platform20.DAL.Entity.Version.Common;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Immobilization;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3
{
	/// <summary>
	/// Definition of the versioned schema for the MethodBuilderEntityRoot.xml
	/// </summary>
	public class MethodBuilderEntityRoot : EntityRoot
    {
		/// <summary>
		/// Either entity may be null when its part of the document is absent.
		/// </summary>
		public Method MethodEntity { get; set; }

		  public ImmobilizationMethod ImmobilizationMethodEntity { get; set; }
	}
}
