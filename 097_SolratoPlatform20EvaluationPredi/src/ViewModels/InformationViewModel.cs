/*
 * Shows the name, type, description, version and comment of one prediction model and version, and
 * lets the user edit the description and comment in place. Both row models are fixed at
 * construction and either may be null. When one is null its text properties fall back to "", "N/A"
 * or null, and its setters do nothing. The edit commands clear a read-only flag, which also
 * requests focus, and losing focus sets the flag back. A changed value is saved through the data
 * manager, copied into the row model, and the field is locked again.
 */
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.ViewModel;

namespace Solrato.Platform20.Evaluation.PredictionModelsEditor.ViewModels
{
    public sealed class InformationViewModel : PropertyChangedNotifier
    {
        private readonly IMachineLearningForPredictionModelsEditorDataManager _dataManager;
        private readonly PredictionModelResultRowModel _predictionModelResultRowModel;
        private readonly PredictionModelVersionResultRowModel _predictionModelVersionResultRowModel;

        public static int DescriptionMaxLength => 300;
        public static int CommentMaxLength => 300;

        public string Name => IsModelSelected ? _predictionModelResultRowModel.Name : "";

        /// <summary>
        /// The raw type is mapped to its display name only when a model exists.
        /// </summary>
        public string ApplicationType => IsModelSelected ? PredictionModelTypeDisplayNames.GetDisplayName(_predictionModelResultRowModel.ApplicationType) : "";

        public string Description
        {
            get { return _predictionModelResultRowModel?.Description; }
            set
            {
                // With no model there is nothing to save, so edits are dropped.
                if (_predictionModelResultRowModel == null)
                    return;

                // The ordinal comparison means only a real text change reaches the data manager; a
                // case-only change such as "abc" to "Abc" is saved.
                if (string.Equals(value, _predictionModelResultRowModel?.Description, System.StringComparison.Ordinal))
                    return;

                BusyMouseCursor.Show();
                // The row model is updated only after the data manager call returns, so if the
                // call throws, the row model keeps the old text.
                _dataManager.UpdatePredictionModelDescription(_predictionModelResultRowModel.Id, value);
                _predictionModelResultRowModel.Description = value;

                RaisePropertyChanged(() => Description);

                // A committed edit ends edit mode.
                IsDescriptionReadOnly = true;
            }
        }

        private bool _isDescriptionReadOnly = true;
        public bool IsDescriptionReadOnly
        {
            get { return _isDescriptionReadOnly; }
            set
            {
                if (Equals(value, _isDescriptionReadOnly))
                    return;

                _isDescriptionReadOnly = value;
                // Entering edit mode also requests focus so the user can type straight away.
                if (!_isDescriptionReadOnly)
                    IsDescriptionFocused = true;

                RaisePropertyChanged(() => IsDescriptionReadOnly);
            }
        }

        private bool _isDescriptionFocused;
        public bool IsDescriptionFocused
        {
            get { return _isDescriptionFocused; }
            set
            {
                if (Equals(value, _isDescriptionFocused))
                    return;

                _isDescriptionFocused = value;

                // Losing focus ends edit mode. The two setters call each other, but the equality
                // guards stop the loop: the focus setter only touches the read-only flag when
                // focus is lost, and that flag's setter only touches focus when the flag is
                // cleared.
                if (!_isDescriptionFocused)
                    IsDescriptionReadOnly = true;

                RaisePropertyChanged(() => IsDescriptionFocused);
            }
        }

        public ICommand EditDescriptionCommand { get; }

        /// <summary>
        /// Shows "N/A" when no version row exists.
        /// </summary>
        public string Version => IsVersionSelected ? Formatter.FormatInteger(_predictionModelVersionResultRowModel.Version) : "N/A";

        public string Comment
        {
            get { return _predictionModelVersionResultRowModel?.Comment; }
            set
            {
                if (_predictionModelVersionResultRowModel == null)
                    return;

                if (string.Equals(value, _predictionModelVersionResultRowModel.Comment, System.StringComparison.Ordinal))
                    return;

                BusyMouseCursor.Show();
                // A version comment is keyed by both the model id and the version number.
                _dataManager.UpdatePredictionModelVersionComment(_predictionModelVersionResultRowModel.PredictionModelId,
                                                                 _predictionModelVersionResultRowModel.Version, value);
                _predictionModelVersionResultRowModel.Comment = value;

                RaisePropertyChanged(() => Comment);

                // A committed comment ends edit mode, just as it does for the description.
                IsCommentReadOnly = true;
            }
        }

        private bool _isCommentReadOnly = true;
        public bool IsCommentReadOnly
        {
            get { return _isCommentReadOnly; }
            set
            {
                if (Equals(value, _isCommentReadOnly))
                    return;

                _isCommentReadOnly = value;
                if (!_isCommentReadOnly)
                    IsCommentFocused = true;

                RaisePropertyChanged(() => IsCommentReadOnly);
            }
        }

        private bool _isCommentFocused;
        public bool IsCommentFocused
        {
            get { return _isCommentFocused; }
            set
            {
                if (Equals(value, _isCommentFocused))
                    return;

                _isCommentFocused = value;

                // Losing focus ends comment edit mode; the guards stop the mutual calls in the
                // same way as for the description.
                if (!_isCommentFocused)
                    IsCommentReadOnly = true;

                RaisePropertyChanged(() => IsCommentFocused);
            }
        }

        public ICommand EditCommentCommand { get; }

        public bool IsModelSelected => _predictionModelResultRowModel != null;
        public bool IsVersionSelected => _predictionModelVersionResultRowModel != null;
        /// <summary>
        /// With no model the view treats the data as read-only.
        /// </summary>
        public bool IsPredictionModelReadOnly => _predictionModelResultRowModel?.IsReadOnly ?? true;

        public InformationViewModel(IMachineLearningForPredictionModelsEditorDataManager dataManager,
                                    PredictionModelResultRowModel predictionModelResultRowModel,
                                    PredictionModelVersionResultRowModel predictionModelVersionResultRowModel)
        {
            _dataManager = dataManager;
            _predictionModelResultRowModel = predictionModelResultRowModel;
            _predictionModelVersionResultRowModel = predictionModelVersionResultRowModel;

            // The commands only clear the flags; saving happens in the Description and Comment
            // setters.
            EditDescriptionCommand = new DelegateCommand(() => IsDescriptionReadOnly = false);
            EditCommentCommand = new DelegateCommand(() => IsCommentReadOnly = false);
        }
    }
}
