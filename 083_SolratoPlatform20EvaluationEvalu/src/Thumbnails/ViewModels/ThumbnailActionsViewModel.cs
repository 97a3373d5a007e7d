/*
 * Drives the copy and save actions for a set of thumbnail images and exposes two selection flags
 * kept in a shared ThumbnailSettingsModel. Both commands pass a freshly built list from
 * ThumbnailsToSave to CopySaveThumbnailImages. Copy leaves out the legend image, while save keeps
 * it and also receives the dialog service. The flags write straight through to the settings model,
 * so any other holder of that model sees each change.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Resources;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels
{
    public class ThumbnailActionsViewModel : Solrato.Platform20.Common.PropertyChangedSupport.PropertyChangedNotifier
    {
		private readonly IImageViewModelCollection _saveImageViewModelCollection;
		private readonly ThumbnailSettingsModel _thumbnailSettings;
	    private readonly IDialogService _dialogService;

	    public ICommand CopyCommand => new DelegateCommand(() =>
	    {
		    CopySaveThumbnailImages.CopyImages(ThumbnailsToSave(false));
	    });

	    public ICommand SaveCommand => new DelegateCommand(() =>
	    {
		    CopySaveThumbnailImages.SaveImages(ThumbnailsToSave(true), _dialogService);
	    });

	    /// <summary>
	    /// True only for the Multiple selection mode, which the three-argument constructor uses by
	    /// default.
	    /// </summary>
	    public bool ShowToggleSelectionCheckBox { get; }

	    public bool IsToggleSelection
	    {
		    get => _thumbnailSettings.IsToggleSelection;
		    set
		    {
			    // Returning on an equal value stops a redundant PropertyChanged, and the value
			    // itself lives in the settings model, not in this view model.
			    if (_thumbnailSettings.IsToggleSelection == value)
				    return;

			    _thumbnailSettings.IsToggleSelection = value;
				RaisePropertyChanged(() => IsToggleSelection);
		    }
	    }

	    public bool ExportOnlySelected
	    {
		    get => _thumbnailSettings.ExportOnlySelected;
		    set
		    {
			    if (_thumbnailSettings.ExportOnlySelected == value)
				    return;

			    _thumbnailSettings.ExportOnlySelected = value;
				RaisePropertyChanged(() => ExportOnlySelected);
		    }
	    }

	    public ThumbnailActionsViewModel(IImageViewModelCollection saveImageViewModelCollection, ThumbnailSettingsModel thumbnailSettings, IDialogService dialogService)
			: this(saveImageViewModelCollection, thumbnailSettings, dialogService, ThumbnailGroupsSelectionMode.Multiple)
        {
        }

		public ThumbnailActionsViewModel(IImageViewModelCollection saveImageViewModelCollection, ThumbnailSettingsModel thumbnailSettings, IDialogService dialogService, ThumbnailGroupsSelectionMode selectionMode)
		{
			_thumbnailSettings = thumbnailSettings;
			_dialogService = dialogService;
			_saveImageViewModelCollection = saveImageViewModelCollection;

			ShowToggleSelectionCheckBox = selectionMode == ThumbnailGroupsSelectionMode.Multiple;
		}

		private List<IImageViewModel> ThumbnailsToSave(bool includeLegend)
	    {
		    _saveImageViewModelCollection.Reset();

			// Example: with ExportOnlySelected true and includeLegend false, an item is kept only
			// if ShowInExport is true and its Key is not the legend key. ToList fixes the result,
			// so later changes to the collection do not alter the list handed to the copy or save
			// call.
			var thumbnailViewModelsToExport = !ExportOnlySelected
				? _saveImageViewModelCollection
				: _saveImageViewModelCollection.Where(v => v.ShowInExport);

		    return thumbnailViewModelsToExport
			    .Where(v => includeLegend || v.Key != "Legend_for_export_key").ToList();
	    }
    }
}
