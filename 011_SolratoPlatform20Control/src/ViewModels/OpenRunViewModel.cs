/*
 * Represents one opened run for a RunsViewModel: it holds the run's display name and its run view
 * model, and passes activation and close requests back to that owner. Making it active asks the
 * owner to show this run, and closing hands the run to the owner, which may still keep it open.
 */
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.Common.AssayManagement.ViewModels;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Control.Interfaces.Navigation;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.ViewModels
{
  public class OpenRunViewModel : PropertyChangedNotifier
  {
    private readonly RunsViewModel _runsViewModel;
    private bool _isActive;
    private DelegateCommand _closeItemCommand;

    public string Name { get; private set; }
    public FolderItemNavigationFlowViewModelBase<Run> Item { get; private set; }

    public bool IsActive
    {
      get { return _isActive; }
      set
      {
        if (_isActive == value)
        {
          return;
        }

        _isActive = value;
        // Only activation is forwarded to the owner. Deactivation just raises the change, because
        // the owner changes the shown item when another entry or the workspace is activated.
        if (value)
        {
          _runsViewModel.SetActive(this);
        }

        RaisePropertyChanged(() => IsActive );
      }
    }

    public OpenRunViewModel(RunsViewModel runsViewModel, string name, FolderItemNavigationFlowViewModelBase<Run> item)
    {
      Name = name;
      Item = item;
      _runsViewModel = runsViewModel;
    }

    /// <summary>
    /// The command is created on first access and reused after that. CanCloseItem always returns
    /// true, so the command is always enabled.
    /// </summary>
    public DelegateCommand CloseItemCommand => _closeItemCommand ?? (_closeItemCommand =
                                                 new DelegateCommand(CloseItem, CanCloseItem));

    public void CloseItem()
    {
      _runsViewModel.CloseFolderItem(Item);
    }

    public bool CanCloseItem()
    {
      return true;
    }
  }
}
