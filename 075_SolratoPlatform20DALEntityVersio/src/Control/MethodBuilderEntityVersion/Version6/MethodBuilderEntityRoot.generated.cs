/*
 * Root entity, derived from EntityRoot, that carries one Method and one ImmobilizationMethod. It
 * declares no data contract attributes of its own, and either property may be null.
 */
using Solrato.Platform20.DAL.Entity.Version.Common;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Immobilization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6
{
	public class MethodBuilderEntityRoot : EntityRoot
	{
		public Method MethodEntity { get; set; }
		public ImmobilizationMethod ImmobilizationMethodEntity { get; set; }
	}
}
