namespace Solrato.Platform20.DAL.Entity.Version.Common
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Abstract base class for entities.
    /// </summary>
    public abstract class EntityRoot
    {
        /// <summary>
        /// Protected so that only derived entity types can be constructed.
        /// </summary>
        protected EntityRoot()
        {
        }
    }
}
