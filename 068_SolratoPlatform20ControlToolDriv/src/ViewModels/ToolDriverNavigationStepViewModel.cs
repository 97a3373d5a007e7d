/*
 * Represents one step of the tool wizard: a page view model with its 1-based index and title, plus
 * the next and back commands the owning view model shares with all steps. The constructor marks
 * the step as a run when the content is a run page view model. The owner later overwrites the
 * button visibility, labels and close command after each page load. Printing applies only to
 * positioning run content. Disposing the step disposes its content.
 */
using System;
using System.Linq.Expressions;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.Print;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Control.ToolDriverPresentation.ViewModels.Positioning;

namespace Solrato.Platform20.Control.ToolDriverPresentation.ViewModels
{
    public class ToolDriverNavigationStepViewModel : PropertyChangedNotifier, IDisposable
    {
        public DelegateCommand BackCommand { get; private set; }
        public DelegateCommand NextCommand { get; private set; }
        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand PrintCommand { get; private set; }

        public bool IsLastStep { get; set; }

        /// <summary>
        /// Fixed in the constructor from the content type; the owner reads it to hide back buttons
        /// and pick "Ready to start" or "Start run" labels.
        /// </summary>
        public bool IsRun { get; set; }

        /// <summary>
        /// Raises no PropertyChanged, unlike the other button flags, so a change after binding is
        /// not announced to the view.
        /// </summary>
        public bool ShowBackButton { get; set; }

        /// <summary>
        /// Depends on IsSelected, which is why the IsSelected setter also raises this property.
        /// </summary>
        public bool ShowPrintButton
        {
            get { return Content is PositioningRunViewModel && IsSelected; }
        }

        public PageBaseViewModel Content { get; private set; }

        public int Index { get; private set; }

        public string StepName { get; private set; }

        private bool _isSelected;

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                // Setting the same value raises nothing, so redundant selection updates cause no
                // view refresh.
                if (_isSelected == value)
                {
                    return;
                }

                _isSelected = value;
                RaisePropertyChanged(() => IsSelected);
                RaisePropertyChanged(() => ShowPrintButton);
            }
        }

        private readonly string _toolName;

        private bool _showNextButton;

        public bool ShowNextButton
        {
            get
            {
                return _showNextButton;
            }
            set
            {
                if (_showNextButton == value)
                {
                    return;
                }

                _showNextButton = value;
                RaisePropertyChanged(() => ShowNextButton);
            }
        }

        private bool _showCloseButton;

        public bool ShowCloseButton
        {
            get
            {
                return _showCloseButton;
            }
            set
            {
                if (_showCloseButton == value)
                {
                    return;
                }

                _showCloseButton = value;
                RaisePropertyChanged(() => ShowCloseButton);
            }
        }

        private string _toolTipContent;

        public string ToolTipContent
        {
            get { return _toolTipContent; }
            set
            {
                if (_toolTipContent == value)
                {
                    return;
                }

                _toolTipContent = value;
                RaisePropertyChanged(() => ToolTipContent);
            }
        }

        private string _accessTextContent;

        public string AccessTextContent
        {
            get { return _accessTextContent; }
            set
            {
                if (_accessTextContent == value)
                {
                    return;
                }

                _accessTextContent = value;
                RaisePropertyChanged(() => AccessTextContent);
            }
        }

        /// <summary>
        /// Labels start as "Next" and run steps start without a Next button; LoadPages then
        /// rewrites labels and buttons once all steps exist.
        /// </summary>
        public ToolDriverNavigationStepViewModel(PageBaseViewModel content, string stepName, int index, DelegateCommand showNextStepCommand, DelegateCommand showPreviousStepCommand, string toolName)
        {
            ToolTipContent = "Next";
            AccessTextContent = "_Next";
            Content = content;
            StepName = stepName;
            Index = index;
            IsRun = content is RunWithCurvesViewModel || content is RunPageViewModel;
            ShowNextButton = !IsRun;
            ShowCloseButton = false;
            NextCommand = showNextStepCommand;
            BackCommand = showPreviousStepCommand;
            PrintCommand = new DelegateCommand(Print, CheckPrint);
            _toolName = toolName;
        }

        /// <summary>
        /// The finalizer path passes false, so it only sets the flag; the content is disposed only
        /// through Dispose().
        /// </summary>
        ~ToolDriverNavigationStepViewModel()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private bool _disposed;

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            // Content is disposed and cleared once; later calls to InitializePage or
            // PreviousStepSelected would then fail on the null content.
            if (disposing)
            {
                // Free any other managed objects here.
                if (Content != null)
                {
                    Content.Dispose();
                    Content = null;
                }
            }

            _disposed = true;
        }

        public void InitializePage()
        {
            Content.InitializePage();
        }

        public void PreviousStepSelected()
        {
            Content.PreviousStepSelected();
        }

        /// <summary>
        /// Unlike ShowPrintButton, the command's availability does not depend on the step being
        /// selected.
        /// </summary>
        protected bool CheckPrint()
        {
            return Content is PositioningRunViewModel;
        }

        protected void Print()
        {
            // Repeats the CheckPrint test so executing the command on other content does nothing.
            var positioningRunViewModel = Content as PositioningRunViewModel;
            if (positioningRunViewModel == null)
            {
                return;
            }

            // The content is printed under the tool name passed to the constructor.
            PrintFactory.Print(Content as IPrintable, _toolName, true);
        }
    }
}
