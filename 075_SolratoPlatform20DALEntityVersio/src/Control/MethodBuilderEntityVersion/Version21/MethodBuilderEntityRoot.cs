namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21
{
    #region Using

    using System.Xml.Serialization;

    using Solrato.Platform20.DAL.Entity.Version.Common;
    using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity;
    using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Immobilization;

    #endregion

    /// <summary>
    /// MethodBuilderEntityRoot: <br/>
    /// Your EntityObject-based customizer for EntityDataObject provider.
    ///	<br/>
    /// Topmost region to which your domain object is attached to.
    /// </summary>
    public class MethodBuilderEntityRoot : EntityRoot
    {
        #region Current Members.

        /// <summary>
        /// The EntityObject based customizer for EntityDataObject provider.
        /// </summary>
        /// <value>The method entity.</value>
        public Method MethodEntity { get; set; }

        /// <summary>
        /// The EntityObject based customizer for the ImmobilizationMethod
        /// </summary>
        /// <value>The method entity.</value>
        public ImmobilizationMethod ImmobilizationMethodEntity { get; set; }

        #endregion

        #region ctor

        /// <summary>
        /// ctor
        /// </summary>
        public MethodBuilderEntityRoot()
        {
        }

        #endregion
    }
}
