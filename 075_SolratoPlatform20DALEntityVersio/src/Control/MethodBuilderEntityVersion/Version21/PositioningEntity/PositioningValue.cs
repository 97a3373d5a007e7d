#region using

using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

#endregion

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.PositioningEntity
{
    /// <summary>
    /// Defines the properties and methods of PositioningValue
    /// </summary>
    [DataContract]
    public class PositioningValue<T>
    {

        #region Current Member
        
        /// <summary>
        /// Gets or sets a value indicating whether <see cref="Value"/> is used.
        /// </summary>
        /// <remarks>This member was initially generated from a UML model element.</remarks>
        [DataMember]
        public bool Used { get; set; }

        /// <summary>
        /// Gets or sets <see cref="Value"/> 
        /// </summary>
        /// <remarks>This member was initially generated from a UML model element.</remarks>
        [DataMember]
        public T Value { get; set; }

        #endregion
    }
}
