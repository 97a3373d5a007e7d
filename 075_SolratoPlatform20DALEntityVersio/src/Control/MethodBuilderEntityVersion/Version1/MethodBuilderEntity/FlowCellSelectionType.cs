/*
 * Selects no flow cell, the first, the second or both; the contract uses the empty XML namespace
 * and writes each value by its member name.
 */
using System;
using System.Runtime.Serialization;
using System.Windows;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity
{
    [DataContract(Namespace = "")]
    public enum FlowCellSelectionType
    {
        /// <summary>
        /// Every value carries EnumMember; a value added without it cannot be serialized.
        /// </summary>
        [EnumMember]
        None = 0,
        [EnumMember]
        First,
        [EnumMember]
        Second,
        [EnumMember]
        Both
    }
}
