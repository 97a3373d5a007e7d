using System;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// Indicates type of RunTemplate that run originated in.
    /// </summary>
    [Flags]
    public enum MethodTemplateType : byte
    {
        /// <summary>
        /// The run was part of a Method
        /// </summary>
        Mdl = 0x01,
        /// <summary>
        /// The run was part of a Sensor Chip Pretreatment run
        /// </summary>
        Immobilization = 0x02,
        /// <summary>
        /// The run was part of a Multi-step run other than a Method or Pretreatment
        /// </summary>
        MethodRun = 0x04,
        /// <summary>
        /// (in software AST) Tool driver that allow the user to carry out common tasks in a one step run
        /// </summary>
        Tool = 0x08,
        /// <summary>
        /// Griffin driver: this Griff run is an instrument-initiated run (user has pressed Wash Port button)
		/// has priority over Griffin Method flag below if both set).
        /// </summary>
        Griffin = 0x09,
        /// <summary>
        /// Other template like Griffin Method, CleanScreen Method
        /// </summary>
        Other = 0x10
    }
}
