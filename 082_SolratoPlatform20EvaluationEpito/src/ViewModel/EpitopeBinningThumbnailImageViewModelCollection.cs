/*
 * Adapts the thumbnail groups into the image collection that the export code reads, yielding one
 * epitope binning curve group image view model per exported thumbnail. Which thumbnails are
 * exported depends on the export-only-selected setting, which is checked again on every count or
 * enumeration. The retriever function supplies the curve group model for each thumbnail.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.CurveGrouping;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel
{
    internal class EpitopeBinningThumbnailImageViewModelCollection : IImageViewModelCollection
    {
        private readonly IThumbnailGroups _thumbnailGroups;
        private readonly ThumbnailSettingsModel _settingsModel;
        private readonly Func<IThumbnailViewModel, CurveGroupModel> _retrieverFunction;

        public EpitopeBinningThumbnailImageViewModelCollection(IThumbnailGroups thumbnailGroups, ThumbnailSettingsModel settingsModel, Func<IThumbnailViewModel, CurveGroupModel> retrieverFunction)
        {
            _thumbnailGroups = thumbnailGroups;
            _settingsModel = settingsModel;
            _retrieverFunction = retrieverFunction;
        }

        /// <summary>
        /// Count runs the filter over Groups again on each call, so it agrees with a later
        /// enumeration only while the selection and the setting stay the same.
        /// </summary>
        public int Count => ThumbnailsToExport.Count();

        public void Dispose() {}

        private IEnumerable<IThumbnailViewModel> ThumbnailsToExport
        {
            get 
            {
                // With the setting off, every group is exported; with it on, a group needs a
                // primary or a secondary selection, so five groups with two selected give a Count
                // of 2.
                if (!_settingsModel.ExportOnlySelected)
                    return _thumbnailGroups.Groups;

                return _thumbnailGroups.Groups.Where(s => s.IsPrimarySelected || s.IsSecondarySelected);
            }
        }

        public IEnumerator<IImageViewModel> GetEnumerator()
        {
            // The projection is deferred, so the retriever runs for each item only as the
            // enumerator advances, and each enumeration builds new image view models.
            return ThumbnailsToExport.Select(view =>
            {
                var curveGroupViewModel = _retrieverFunction.Invoke(view);
                return new EpitopeBinningCurveGroupImageViewModel(view, curveGroupViewModel);
            }).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Reset() {}
    }
}
