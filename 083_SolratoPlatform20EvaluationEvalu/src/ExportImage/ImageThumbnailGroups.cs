/*
 * Adapts an existing thumbnail group set for image export. Acceptance-state queries go to the
 * wrapped groups, and selection queries always report nothing selected, so exported thumbnails
 * never show as selected.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage
{
    public class ImageThumbnailGroups : IThumbnailGroups
    {
        private readonly IThumbnailGroups _thumbnailGroups;

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "View model property.")]
        public List<IThumbnailViewModel> Groups { get => null; set { } }
        public IEnumerable<IThumbnailViewModel> SelectedItems => null;

        public ImageThumbnailGroups(IThumbnailGroups thumbnailGroups)
        {
            if (thumbnailGroups == null)
            {
                throw new ArgumentNullException(nameof(thumbnailGroups));
            }

            // The wrapped groups are used only by AcceptanceState.
            _thumbnailGroups = thumbnailGroups;
        }

        public void SelectionRequested(IThumbnailViewModel curveGroupViewModel)
        {
        }

        public bool IsSelected(IThumbnailViewModel curveGroupViewModel) => false;

        public bool IsPrimarySelected(IThumbnailViewModel curveGroupViewModel) => false;

        public bool IsSecondarySelected(IThumbnailViewModel curveGroupViewModel) => false;

        /// <summary>
        /// Only ImageViewModel instances are accepted, and any other thumbnail type throws
        /// InvalidCastException. The state is looked up using the image's own CurveGroupViewModel.
        /// </summary>
        public GroupAcceptanceState AcceptanceState(IThumbnailViewModel curveGroupViewModel) => _thumbnailGroups.AcceptanceState(((ImageViewModel)curveGroupViewModel).CurveGroupViewModel);
    }
}
