/*
 * Two abstract view-model bases for the evaluation method selection tree. The group model holds a
 * name, an id and an IsIncluded flag that raises no change notification. The item model holds an
 * id, a name, an optional group list and an optional custom option text, plus four flags that
 * raise PropertyChanged only when their value actually changes. Changing IsIncluded also runs an
 * optional action, and setting IsSelected to true reports the item to the callback. Derived
 * classes can override HasOptions, GroupText and IsHorizontal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods
{
  public abstract class EvaluationMethodGroupViewModel : PropertyChangedNotifier
  {
    public string Name { get; private set; }
    public string GroupId { get; private set; }
    /// <summary>
    /// Plain auto-property with no change notification; IncludedGroupId on the item reads this flag
    /// to pick the included group.
    /// </summary>
    public bool IsIncluded { get; set; }

    protected EvaluationMethodGroupViewModel(string name, string groupId)
    {
      // The name is required, but groupId may be null.
      if (name == null)
        throw new ArgumentNullException(nameof(name));

      Name = name;
      GroupId = groupId;
    }
  }

  /// <summary>
  /// Defines an item in the evaluation method selection tree that includes a checkbox.
  /// </summary>
  public abstract class EvaluationMethodItemViewModel : PropertyChangedNotifier
  {
    public Guid ItemId { get; }

    public string Name { get; }

    public IReadOnlyCollection<EvaluationMethodGroupViewModel> Groups { get; }

    /// <summary>
    /// A null list and an empty list both count as having no groups.
    /// </summary>
    public bool HasGroups => Groups != null && Groups.Any();

    public bool HasMultipleGroups => HasGroups && Groups.Count > 1;

    /// <summary>
    /// Single requires exactly one included group: if none or two are included, it throws
    /// InvalidOperationException. Without groups the result is null.
    /// </summary>
    public string IncludedGroupId => HasGroups ? Groups.Single(g => g.IsIncluded).GroupId : null;

    public virtual bool HasOptions => false;

    public virtual string GroupText => "Group settings";

    /// <summary>
    /// Starts true, and setting the field directly means no action runs during construction.
    /// </summary>
    private bool _isIncluded = true;
    public bool IsIncluded
    {
      get => _isIncluded;
      set
      {
        if (value == _isIncluded)
          return;

        _isIncluded = value;
        RaisePropertyChanged(() => IsIncluded);

        // Runs after the PropertyChanged notification, and only when the value really changed; a
        // null action is skipped.
        IsIncludedChangedAction?.Invoke();
      }
    }

    private Action IsIncludedChangedAction { get; }

    private bool _isFirst;
    public bool IsFirst
    {
      get => _isFirst;
      set
      {
        if (value == _isFirst)
          return;

        _isFirst = value;
        RaisePropertyChanged(() => IsFirst);
      }
    }

    public string CustomOptionText { get; }

    public virtual bool IsHorizontal => true;

    /// <summary>
    /// Null or empty text both mean there is no custom option.
    /// </summary>
    public bool IsCustomOptionAvailable => !string.IsNullOrEmpty(CustomOptionText);

    public bool IsCustomOptionAvailableAndEnabled => IsCustomOptionAvailable && IsCustomOptionEnabled;

    private bool _isCustomOptionEnabled = true;
    public bool IsCustomOptionEnabled
    {
      get => _isCustomOptionEnabled;
      set
      {
        if (value == _isCustomOptionEnabled)
          return;

        _isCustomOptionEnabled = value;
        RaisePropertyChanged(() => IsCustomOptionEnabled);
      }
    }

    public MethodItemType MethodItemType { get; }

    /// <summary>
    /// Not checked for null here; it is used only when IsSelected changes to true.
    /// </summary>
    private readonly IEvaluationMethodItemViewModelCallback _callback;

    private bool _isSelected = false;
    public bool IsSelected
    {
      get => _isSelected;
      set
      {
        if (_isSelected == value)
          return;

        _isSelected = value;
        RaisePropertyChanged(() => IsSelected);

        // Only selection is reported to the callback, after the notification; deselection is not
        // reported.
        if (value)
          _callback.ItemSelected(this);
      }
    }

    /// <summary>
    /// The shorter constructors chain to the full one. They pass Guid.Empty, no action and no
    /// custom text, and leave the custom option enabled.
    /// </summary>
    protected EvaluationMethodItemViewModel(string name, MethodItemType type, IEvaluationMethodItemViewModelCallback callback)
      : this(Guid.Empty, name, type, null, null, null, true, callback)
    {
    }

    protected EvaluationMethodItemViewModel(string name, MethodItemType type, IReadOnlyCollection<EvaluationMethodGroupViewModel> groups, IEvaluationMethodItemViewModelCallback callback)
      : this(Guid.Empty, name, type, groups, null, null, true, callback)
    {
    }

    protected EvaluationMethodItemViewModel(Guid itemId, string name, MethodItemType type, IReadOnlyCollection<EvaluationMethodGroupViewModel> groups,
                                            Action isIncludedChangedAction, IEvaluationMethodItemViewModelCallback callback)
      : this(itemId, name, type, groups, isIncludedChangedAction, null, true, callback)
    {
    }

    protected EvaluationMethodItemViewModel(
      Guid itemId,
      string name,
      MethodItemType type,
      IReadOnlyCollection<EvaluationMethodGroupViewModel> groups,
      Action isIncludedChangedAction,
      string customOptionText,
      bool isCustomOptionEnabled,
      IEvaluationMethodItemViewModelCallback callback)
    {
      _callback = callback;
      ItemId = itemId;
      // Only the name is validated; every other argument may be null.
      Name = name ?? throw new ArgumentNullException(nameof(name));
      MethodItemType = type;
      Groups = groups;
      IsIncludedChangedAction = isIncludedChangedAction;
      CustomOptionText = customOptionText;
      // This goes through the setter. Passing true matches the initial field value and raises
      // nothing, while passing false raises PropertyChanged during construction.
      IsCustomOptionEnabled = isCustomOptionEnabled;
    }
  }
}
