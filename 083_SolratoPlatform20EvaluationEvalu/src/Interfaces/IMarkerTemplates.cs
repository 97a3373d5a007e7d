using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces
{
    /// <summary>
    /// Specifies the ability to get the marker templates.
    /// </summary>
    public interface IMarkerTemplates
    {
        /// <summary>
        /// Gets the last used MarkerTemplate name.
        /// </summary>
        string LastUsedMarkerTemplateName { get; set; }

        /// <summary>
        /// Gets the marker templates.
        /// </summary>
        IReadOnlyCollection<MarkerTemplate> MarkerTemplateCollection { get; }

        /// <summary>
        /// Adds a marker template to the collection.
        /// </summary>
        void Add(MarkerTemplate markerTemplate);

        /// <summary>
        /// Removes a marker template from the collection.
        /// </summary>
        void Remove(MarkerTemplate markerTemplate);

        /// <summary>
        /// Saves unsaved markeredit template collection.
        /// </summary>
        void Save();
    }
}
