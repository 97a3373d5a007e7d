/*
 * Exposes a thumbnail placement model for binding. ImagePosition reads and writes straight through
 * to the model. ImagesPerRow keeps the typed text and hands it to a validated integer setter
 * inherited from ValidationBase, with the model as target. ImagePosition, EditingImagesPerRow and
 * IsAvailable raise change notification only when their value differs. Entering images-per-row
 * editing also switches the position to TableColumn.
 */
namespace Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.ViewModels
{
    using System;
using System.Globalization;
    using Solrato.Platform20.Common.Validation;
    using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;

    public class EvaluationExportThumbnailPlacementViewModel : ValidationBase
    {
        string _imagesPerRow;
        bool _editingImagesPerRow;
        bool _isAvailable = true;

        /// <summary>
        /// Holds the stored settings; this class itself keeps only the entered text and the UI
        /// flags.
        /// </summary>
        IEvaluationExportThumbnailPlacementModel Model { get; set; }

        public ExportImagePosition ImagePosition
        {
            get
            {
                return Model.ImagePosition;
            }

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

        /// <summary>
        /// Set once in the constructor and not read anywhere in this class.
        /// </summary>
        public bool ImagePositionTableColumnSupported
        {
            get;
            private set;
        }

        public bool ImagesPerRowIsValid
        {
            // Derived from the model's stored count, not the text: a count of 0 yields false.
            get { return Model.ImagesPerRow > 0; }
        }

        public string ImagesPerRow
        {
            get { return _imagesPerRow; }
            set
            {
                    // Passes the text, the backing field, the property expression, a writer into
                    // the model, a validator built with bounds 1 and 100, and a flag.
                    SetViewModelIntProperty(
                        value,
                        out _imagesPerRow,
                        () => ImagesPerRow,
                        v => Model.ImagesPerRow = v,
                        v => new ValidationDouble(1, 100).Validate(v),
                        true);

                // Always raised, since the setter above may have changed the model's count.
                RaisePropertyChanged(() => ImagesPerRowIsValid);
            }
        }

        public bool EditingImagesPerRow
        {
            get
            {
                return _editingImagesPerRow;
            }

            set
            {
                if (value == _editingImagesPerRow)
                {
                    return;
                }

                // Assigning through the property raises its notification. Turning editing off
                // leaves the position unchanged.
                if (value)
                {
                    ImagePosition = ExportImagePosition.TableColumn;
                }

                _editingImagesPerRow = value;
                RaisePropertyChanged(() => EditingImagesPerRow);
            }
        }

        public bool IsAvailable
        {
            get
            {
                return _isAvailable;
            }

            set
            {
                if (Equals(value, _isAvailable))
                {
                    return;
                }

                _isAvailable = value;
                RaisePropertyChanged(() => IsAvailable);
            }
        }

        internal EvaluationExportThumbnailPlacementViewModel(IEvaluationExportThumbnailPlacementModel model, bool imagePositionTableColumnSupported)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            Model = model;
            ImagePositionTableColumnSupported = imagePositionTableColumnSupported;
            // Seeds the text from the model when the count is positive, formatted in the current
            // culture (4 becomes "4"). Otherwise it starts empty. Either way, the value goes
            // through the same validated setter.
            ImagesPerRow = ImagesPerRowIsValid ? Model.ImagesPerRow.ToString(CultureInfo.CurrentCulture) : string.Empty;
        }
    }
}
