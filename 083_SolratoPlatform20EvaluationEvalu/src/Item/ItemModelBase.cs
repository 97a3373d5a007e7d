/*
 * Base for evaluation tree items. Name, id, GxP flag and active state are forwarded to an
 * ItemEntityBase that derived classes assign, and ItemNameChanged is raised only when the name
 * really changes. Child models are kept in a list parallel to the entity's child list, and the add
 * and remove methods touch both at the same position so they stay aligned.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Item
{
  public abstract class ItemModelBase : IEvaluationItemNameProvider, IEvaluationItemNameProviders
  {
    public event EventHandler ItemNameChanged;

    
    private IGxPFeature _gxPFeature;

    protected ItemEntityBase EntityBase { get; set; }

    public string Name
    {
#pragma warning disable CA1065
      // Reads EntityBase directly, so Name works only after a derived class has assigned the
      // entity.
      get => EntityBase.Name;
#pragma warning restore CA1065
      set
      {
        // Uses a culture-sensitive comparison; an equal value leaves the entity untouched and
        // raises no event.
        if (string.Equals(value, EntityBase.Name, StringComparison.CurrentCulture)) return;

        EntityBase.Name = value;
        ItemNameChanged?.Invoke(this, null);
      }
    }

    public Guid Id
    {
      get => EntityBase.Id;
      set => EntityBase.Id = value;
    }

    public bool IsGxPPublishedProcedure
    {
      get => EntityBase.IsGxPPublishedProcedure;
      set => EntityBase.IsGxPPublishedProcedure = value;
    }

    public IGxPFeature GxPFeature
    {
      get => _gxPFeature;
      set
      {
        _gxPFeature = value;
        // Setting the feature copies its IsLocked state into the entity's published-procedure
        // flag.
        IsGxPPublishedProcedure = _gxPFeature.IsLocked;
      }
    }

    public virtual bool IsActive
    {
      get => EntityBase.IsActive;
      set => EntityBase.IsActive = value;
    }

    public List<ItemModelBase> Children { get; private set; }

    public IReadOnlyCollection<IEvaluationItemNameProvider> EvaluationItemNameProviders => Children;

    /// <summary>
    /// Replaces only the model list and leaves EntityBase.Children as is. Index-based removal
    /// assumes both lists list the same children in the same order.
    /// </summary>
    public void SetChildren(List<ItemModelBase> children)
    {
      Children = children;
    }

    public void AddChildCreate(ItemModelBase child)
    {
      if (child == null) throw new ArgumentNullException(nameof(child));

      Children.Add(child);
      // Appending to both lists keeps position i pointing at the same child in each, which
      // RemoveChildAt relies on.
      EntityBase.Children.Add(child.EntityBase);
    }

    public void RemoveChildAt(int index)
    {
      Children.RemoveAt(index);
      EntityBase.Children.RemoveAt(index);
    }

    protected ItemModelBase()
    {
      Children = new List<ItemModelBase>();
    }
  }
}
