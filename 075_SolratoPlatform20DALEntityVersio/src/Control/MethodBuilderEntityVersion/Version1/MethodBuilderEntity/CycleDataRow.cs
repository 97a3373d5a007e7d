using System.Collections.Generic;
using System.Runtime.Serialization;

#region Code Documentation Rules
// Code documentation is provided in source file CodeDocumentationRules.cs in Platform namespace
#endregion

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity
{
    /// <summary>
    /// Entity class for data row.
    /// </summary>
    [DataContract]
    public class CycleDataRow
    {
        /// <summary>
        /// Gets or sets command cycle data.
        /// </summary>
        [DataMember]
        public List<CommandCycleData> CommandCycleDataList { get; set; }

        /// <summary>
        /// Gets or sets cycle instance list.
        /// </summary>
        [DataMember]
        public List<CycleInstance> CycleInstances { get; set; }
    }
}
