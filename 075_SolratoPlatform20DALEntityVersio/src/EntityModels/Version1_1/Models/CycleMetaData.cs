using System;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models
{
    /// <summary>
    /// CycleMetaData class.
    /// </summary>
    // ReSharper disable once InconsistentNaming
    [Serializable]
    public class CycleMetaData
    {
        /// <summary>
        /// Gets or sets the cycle id.
        /// </summary>
        /// <value>The cycle id.</value>
        public Int32 CycleId { get; set; }

        /// <summary>
        /// Gets or sets the key.
        /// </summary>
        /// <value>The key.</value>
        public string Key { get; set; }

        /// <summary>
        /// Gets or sets the type of the value.
        /// </summary>
        /// <value>The type of the value.</value>
        public byte ValueType { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets the cycle.
        /// </summary>
        /// <value>The cycle.</value>
        public virtual Cycle Cycle { get; set; }
    }
}
