using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Control.Interfaces.MultiSystem.Immobilization
{
    /// <summary>
    /// Defines assay step templates
    /// </summary>
    public sealed class AssayStepTemplate
    {
        /// <summary>
        /// Gets the assay step template name.
        /// </summary>
        /// <value>The assay step template name.</value>
        public string Name { get; }

        /// <summary>
        /// Gets the type of the assay step template.
        /// </summary>
        /// <value>The type of the assay step template.</value>
        public ImmobilizationAssayStepType Type { get; }

        /// <summary>
        /// Gets the length of the 8 needle flow path.
        /// </summary>
        /// <value>The length of the 8 needle flow path.</value>
        public int Default8NeedleFlowPathLength { get; }

        /// <summary>
        /// Gets the immobilization assay command templates.
        /// </summary>
        /// <value>The immobilization assay command templates.</value>
        public IEnumerable<BaseCommandTemplate> CommandTemplates { get; set; }

        /// <summary>The constructor.</summary>
        /// <param name="name">The name to set.</param>
        /// <param name="type">The type to set.</param>
        /// <param name="default8NeedleFlowPathLength">Default 8 needle path length in ul.</param>
        public AssayStepTemplate(string name, ImmobilizationAssayStepType type, int default8NeedleFlowPathLength)
        {
            // The command templates are not set here. They stay null until the settable property
            // is assigned.
            Name = name;
            Type = type;
            Default8NeedleFlowPathLength = default8NeedleFlowPathLength;
        }
    }
}
