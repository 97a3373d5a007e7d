/*
 * Holds the version 1 method builder data under one root derived from EntityRoot: a method and an
 * immobilization method, both typed from the Version1 namespaces imported above.
 */
using Solrato.Platform20.DAL.Entity.Version.Common;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity.Immobilization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1
{
    public class MethodBuilderEntityRoot : EntityRoot
    {
        #region Properties

        public Method MethodEntity { get; set; }

        public ImmobilizationMethod ImmobilizationMethodEntity { get; set; }

        #endregion

    }
}
