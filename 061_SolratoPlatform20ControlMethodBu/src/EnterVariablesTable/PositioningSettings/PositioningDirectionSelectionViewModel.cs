/*
 * Provides a popup for choosing a positioning direction. It builds four options, one per corner,
 * each holding the popup and the same group view model. Running an option's command writes its
 * direction into the group view model and then closes the popup by setting `IsOpen` to false.
 * `IsOpen` raises a change notification only when its value actually changes.
 */
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.PositioningSettings;

public class PositionDirectionSelectionViewModel : PropertyChangedNotifier
{
    private bool _isOpen;

    public SelectPositionDirectionViewModel TopLeft { get; private set; }
    public SelectPositionDirectionViewModel TopRight { get; private set; }
    public SelectPositionDirectionViewModel BottomLeft { get; private set; }
    public SelectPositionDirectionViewModel BottomRight { get; private set; }

    public bool IsOpen
    {
        get => _isOpen;
        set
        {
            // Skips the notification when the value is unchanged, so re-setting the same state
            // does not refresh the view.
            if (_isOpen == value)
            {
                return;
            }

            _isOpen = value;

            RaisePropertyChanged(() => IsOpen);
        }
    }

    /// <summary>
    /// All four options share this popup and the same group view model, so any one of them closes
    /// the popup it belongs to.
    /// </summary>
    internal PositionDirectionSelectionViewModel(PositioningGroupViewModel positioningGroupViewModel)
    {
        TopLeft = new SelectPositionDirectionViewModel(this, positioningGroupViewModel, PositioningDirection.TopLeft, "Top left");
        TopRight = new SelectPositionDirectionViewModel(this, positioningGroupViewModel, PositioningDirection.TopRight, "Top right");
        BottomLeft = new SelectPositionDirectionViewModel(this, positioningGroupViewModel, PositioningDirection.BottomLeft, "Bottom left");
        BottomRight = new SelectPositionDirectionViewModel(this, positioningGroupViewModel, PositioningDirection.BottomRight, "Bottom right");
    }
}

public class SelectPositionDirectionViewModel : PropertyChangedNotifier
{
    private readonly PositionDirectionSelectionViewModel _directionSelectionPopup;
    private readonly PositioningGroupViewModel _positioningGroupViewModel;

    public PositioningDirection PositioningDirection { get; private set; }

    public string Name { get; private set; }

    /// <summary>
    /// The getter builds a new command on each read. Executing sets the direction before closing
    /// the popup.
    /// </summary>
    public ICommand? ChangeDirectionCommand => new DelegateCommand(() =>
    {
        _positioningGroupViewModel.PositioningDirection = PositioningDirection;
        _directionSelectionPopup.IsOpen = false;
    });

    internal SelectPositionDirectionViewModel(PositionDirectionSelectionViewModel directionSelectionPopup,
        PositioningGroupViewModel positioningGroupViewModel, PositioningDirection positioningDirection,
        string name)
    {
        _directionSelectionPopup = directionSelectionPopup;
        _positioningGroupViewModel = positioningGroupViewModel;

        PositioningDirection = positioningDirection;
        Name = name;
    }
}
