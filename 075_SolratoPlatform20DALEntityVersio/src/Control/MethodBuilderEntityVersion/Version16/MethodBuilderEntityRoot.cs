/*
 * Version 16 root entity that extends EntityRoot with a general Method and an
 * ImmobilizationMethod; the two are separate, unlinked properties and stay null until a caller or
 * serializer sets them.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Solrato.Platform20.DAL.Entity.Version.Common;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16.MethodBuilderEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16.MethodBuilderEntity.Immobilization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16
{
	public class MethodBuilderEntityRoot : EntityRoot
	{
		public Method MethodEntity { get; set; }

        public ImmobilizationMethod ImmobilizationMethodEntity { get; set; }
    }
}
