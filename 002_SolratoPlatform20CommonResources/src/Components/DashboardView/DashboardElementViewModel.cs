/*
 * Wraps one dashboard content view model with the state the dashboard layout needs around it.
 * Visibility and the applied row and column live on Content, so reads and writes pass straight
 * through to it. Changing IsVisible raises ItemOnIsVisibleChanged before PropertyChanged, so an
 * owning row can rebuild its visible list. The element is enabled only when two flags, each with
 * its own setter, are both true, and the tooltip follows that result. Temporary row and column
 * values hold a staged position that SetLayoutPosition does not touch.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.ViewModels;

namespace Solrato.Platform20.Common.Resources.Components.DashboardView
{
    public class DashboardElementViewModel : ValidatingViewModel
    {
        #region Members

        private readonly DashboardElementGuiDefaults _defaults;
        private readonly string _disabledTooltip;

        /// <summary>
        /// Set through SetVisibilityAndAllowToBeEnabled and combined with the parent flag in
        /// IsEnabled.
        /// </summary>
        private bool _allowToBeEnabled = true;
        /// <summary>
        /// Set through SetAllowToBeEnabledFromParent; when false it also blanks the disabled
        /// tooltip.
        /// </summary>
        private bool _allowToBeEnabledFromParent = true;

        #endregion
        #region Events

        public event EventHandler ItemOnIsVisibleChanged;
        public event EventHandler RequestNewWindow;

        #endregion

        public IDashboardElementContentViewModel Content { get; }
        public string Name => Content.Name;
        public string ElementIdentifier { get; }

        public string Tooltip
        {
            get
            {
                if (!IsEnabled)
                {
                    return DisabledTooltip;
                }

                return "Show/hide " + Content.Name;
            }
        }

        private string DisabledTooltip
        {
            get
            {
                // When the parent flag is what blocks the element, the tooltip is empty even if a
                // disabled tooltip was passed to the constructor; only the element's own flag
                // shows that text.
                if (!_allowToBeEnabledFromParent)
                {
                    return string.Empty;
                }

                return _disabledTooltip;
            }
        }

        public bool IsVisible
        {
            get => Content.IsVisible;
            set
            {
                // Returning early on an unchanged value keeps ItemOnIsVisibleChanged from firing,
                // so rows are not asked to recount for a no-op.
                if (Content.IsVisible == value)
                {
                    return;
                }
                Content.IsVisible = value;
                ItemOnIsVisibleChanged?.Invoke(this, null);
                RaisePropertyChanged(() => IsVisible);
            }
        }

        public void SetVisibilityAndAllowToBeEnabled(bool isVisible, bool allowToBeEnabled)
        {
            // Goes through the IsVisible setter so its event and notification still fire;
            // IsEnabled and Tooltip are computed, so they are raised here by hand.
            IsVisible = isVisible;
            _allowToBeEnabled = allowToBeEnabled;
            RaisePropertyChanged(() => IsEnabled);
            RaisePropertyChanged(() => Tooltip);
        }

        public void SetAllowToBeEnabledFromParent(bool allowToBeEnabledFromParent)
        {
            _allowToBeEnabledFromParent = allowToBeEnabledFromParent;
            RaisePropertyChanged(() => IsEnabled);
            RaisePropertyChanged(() => Tooltip);
        }
        /// <summary>
        /// Example: parent flag true and own flag false gives false, and Tooltip then returns the
        /// disabled text.
        /// </summary>
        public bool IsEnabled => _allowToBeEnabledFromParent && _allowToBeEnabled;
        public int DefaultRowIndex => _defaults.DefaultRowIndex;
        public int DefaultColumnIndex => _defaults.DefaultColumnIndex;

        public int RowIndex
        {
            get => Content.RowIndex;
            // Only SetLayoutPosition writes this, and no PropertyChanged is raised for it.
            private set
            {
                if (Content.RowIndex == value)
                {
                    return;
                }
                Content.RowIndex = value;
            }
        }

        public int ColumnIndex
        {
            get => Content.ColumnIndex;
            private set
            {
                if (Content.ColumnIndex == value)
                {
                    return;
                }
                Content.ColumnIndex = value;
            }
        }

        /// <summary>
        /// Staged position, written by a layout manager cell when the element is placed in it, and
        /// kept apart from RowIndex and ColumnIndex.
        /// </summary>
        public int TempRowIndex { get; set; }
        public int TempColumnIndex { get; set; }

        public GridLength WishedHeight
        {
            get
            {
                // A hidden element asks for zero height; otherwise it asks for the configured
                // default height, which a row combines with its other visible elements.
                if (!IsVisible)
                {
                    return new GridLength(0);
                }
                return _defaults.DefaultHeight;
            }
        }

        public GridLength ElementWidth { get; set; }
        public DashboardElementType DashboardElementType { get; }


        /// <summary>
        /// Each read builds a new command; executing it only raises RequestNewWindow and leaves the
        /// response to subscribers.
        /// </summary>
        public ICommand OpenInNewWindowCommand => new DelegateCommand(() => { RequestNewWindow?.Invoke(this, null); });

        public string OpenInNewWindowAutomationId => ElementIdentifier + ".OpenInNewWindow";

        public DashboardElementViewModel(string elementIdentifier, DashboardElementType elementType,
            DashboardElementGuiDefaults defaults, IDashboardElementContentViewModel content, string disabledTooltip = "")
        {
            _defaults = defaults;
            ElementIdentifier = elementIdentifier;
            DashboardElementType = elementType;
            Content = content;
            _disabledTooltip = disabledTooltip;

            // Starts as one star share, so the columns in a row split the width evenly until they
            // are resized.
            ElementWidth = new GridLength(1, GridUnitType.Star);
        }

        public void SetLayoutPosition(int rowIndex, int columnIndex)
        {
            RowIndex = rowIndex;
            ColumnIndex = columnIndex;
        }

        public void SetTempLayoutPosition(int rowIndex, int columnIndex)
        {
            TempRowIndex = rowIndex;
            TempColumnIndex = columnIndex;
        }

        public void ResetDefaultSizeAndVisibility()
        {
            // Uses the IsVisible setter so the visibility event reaches the row; ElementWidth's
            // auto setter raises nothing, hence the explicit notification.
            IsVisible = _defaults.DefaultIsVisible;
            ElementWidth = new GridLength(1, GridUnitType.Star);
            RaisePropertyChanged(() => ElementWidth);
        }
    }
}
