/*
 * Edits how exported thumbnail images are placed, writing straight through to the placement model
 * it wraps. Images per row is held as text for the editor, validated against 1 to 100 and written
 * to the model through the base class helper. ImagesPerRowIsValid reads the model, so it is raised
 * again after every edit. Starting to edit the row count switches the position to multiple rows.
 */
using System;
using System.Globalization;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.EvaluationExport
{
    public class EvaluationExportThumbnailPlacementViewModel : ValidationBase
    {
        private string _imagesPerRow;
        private bool _editingImagesPerRow;
        private IEvaluationExportThumbnailPlacementModel Model { get; set; }

        internal EvaluationExportThumbnailPlacementViewModel(IEvaluationExportThumbnailPlacementModel model, bool imagePositionTableColumnSupported)
        {
            if (model == null)
            {
                // Most properties read or write Model, so a null model is rejected at once.
                throw new ArgumentNullException(nameof(model));
            }
            Model = model;
            ImagePositionTableColumnSupported = imagePositionTableColumnSupported;

            // A stored count of zero or less starts the editor blank. A count of 4, for example,
            // shows "4" formatted in the current culture.
            ImagesPerRow = ImagesPerRowIsValid ? Model.ImagesPerRow.ToString(CultureInfo.CurrentCulture) : string.Empty;
        }

        public ExportImagePosition ImagePosition
        {
            get => Model.ImagePosition;
            set
            {
                if (value == Model.ImagePosition)
                {
                    return;
                }

                Model.ImagePosition = value;
                RaisePropertyChanged(() => ImagePosition);
            }
        }

        public bool ImagePositionTableColumnSupported { get; private set; }

        public bool ImagesPerRowIsValid => Model.ImagesPerRow > 0;

        public string ImagesPerRow
        {
            get => _imagesPerRow;
            set
            {
                SetViewModelIntProperty(value,
                    out _imagesPerRow,
                    () => ImagesPerRow,
                    v => Model.ImagesPerRow = v,
                    v => new ValidationDouble(1, 100).Validate(v),
                    true);

                RaisePropertyChanged(() => ImagesPerRowIsValid);
            }
        }
        
        public bool EditingImagesPerRow
        {
            get => _editingImagesPerRow;
            set
            {
                if (value == _editingImagesPerRow)
                {
                    return;
                }

                // Only entering edit mode changes the position; leaving it keeps whatever position
                // is set.
                if (value)
                {
                    ImagePosition = ExportImagePosition.MultipleRows;
                }

                _editingImagesPerRow = value;
                RaisePropertyChanged(() => EditingImagesPerRow);
            }
        }

        /// <summary>
        /// Starts true and, unlike the placement values, is not stored in the model.
        /// </summary>
        private bool _isAvailable = true;

        public bool IsAvailable
        {
            get => _isAvailable;
            set
            {
                if (Equals(value, _isAvailable)) return;
                _isAvailable = value;
                RaisePropertyChanged(() => IsAvailable);
            }
        }
    }
}
