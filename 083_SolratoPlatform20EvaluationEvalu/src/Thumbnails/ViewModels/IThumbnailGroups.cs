using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels
{
    /// <summary>
    /// Interface of thumbnail ViewModels for a given thumbnail group.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Design",
        "CA1040:AvoidEmptyInterfaces",
        Justification = "Made on purpose.")]
    public interface IThumbnailGroups
    {
        /// <summary>
        /// Gets all the thumbnail view models in the group.
        /// </summary>
        /// <value>
        /// The groups.
        /// </value>
        [SuppressMessage(
            "Microsoft.Usage",
            "CA2227:CollectionPropertiesShouldBeReadOnly",
            Justification = "View model property.")]
        List<IThumbnailViewModel> Groups { get; set; }

        /// <summary>
        /// Currently selected thumbnails.
        /// </summary>
        IEnumerable<IThumbnailViewModel> SelectedItems { get; }

        /// <summary>
        /// Requests selection; the implementation decides the resulting state.
        /// </summary>
        void SelectionRequested(IThumbnailViewModel curveGroupViewModel);

        bool IsSelected(IThumbnailViewModel curveGroupViewModel);

        /// <summary>
        /// Primary and secondary selection are queried separately.
        /// </summary>
        bool IsPrimarySelected(IThumbnailViewModel curveGroupViewModel);

        bool IsSecondarySelected(IThumbnailViewModel curveGroupViewModel);

        /// <summary>
        /// Acceptance of the whole group, see GroupAcceptanceState.
        /// </summary>
        GroupAcceptanceState AcceptanceState(IThumbnailViewModel curveGroupViewModel);
    }
}
