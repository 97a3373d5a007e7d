/*
 * Wires the PLA curve-analysis model to its persisted entity and to a set of per-group settings
 * models, and gives those groups a way to request a table refresh. When data arrives, the model
 * rebuilds its groups from the entity and the grouped data. After new data it updates each group
 * with the current normalization and relative-potency type, then refreshes the result and settings
 * tables once. Equality rests only on the wrapped entity, so two models over the same entity
 * compare equal.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TableColumns;


namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.PLA
{
  public interface IUpdateCurveAnalysisTablesCallback
  {
    void UpdateTables();
  }

  /// <summary>
  /// Forwarding callback that can be handed to settings models before the real implementor exists.
  /// `_callback` stays null until `ConnectInterfaceToImplementor` is called, so `UpdateTables` must
  /// not run before that connection is made.
  /// </summary>
  public class UpdateTablesCallback : IUpdateCurveAnalysisTablesCallback
  {
    private IUpdateCurveAnalysisTablesCallback _callback;

    public void ConnectInterfaceToImplementor(IUpdateCurveAnalysisTablesCallback implementor)
    {
      _callback = implementor;
    }

    public void UpdateTables()
    {
      _callback.UpdateTables();
    }
  }


  public class PlaModel : CurveAnalysisModelBase, IUpdateCurveAnalysisTablesCallback
  {
    protected bool Equals(PlaModel other)
    {
      return Equals(Entity, other.Entity);
    }

    /// <summary>
    /// Instances are equal only when their runtime types match exactly and `Equals(Entity,
    /// other.Entity)` holds. A subclass instance never equals a base `PlaModel`. A null entity
    /// hashes to 0.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((PlaModel)obj);
    }

    public override int GetHashCode()
    {
      return Entity?.GetHashCode() ?? 0;
    }

    public static bool operator ==(PlaModel left, PlaModel right)
    {
      return Equals(left, right);
    }

    public static bool operator !=(PlaModel left, PlaModel right)
    {
      return !Equals(left, right);
    }

    public PlaModelEntity Entity { get; }

    public override bool CommonFit
    {
      get { return Entity.CommonFit; }
      set
      {
        if (Entity.CommonFit == value)
        {
          return;
        }
        Entity.CommonFit = value;
      }
    }

    public override bool IndividualFit
    {
      get { return Entity.IndividualFit; }
      set
      {
        if (Entity.IndividualFit == value)
        {
          return;
        }
        Entity.IndividualFit = value;
      }
    }

    /// <summary>
    /// Missing column entities are created and written back onto `entity` before the table models
    /// are built. This keeps the tables backed by storage that persists with the entity rather than
    /// by a detached object.
    /// </summary>
    public PlaModel(PlaModelEntity entity, IReadOnlyCollection<PlaSettingsModel> groups)
      : base(entity)
    {
      Entity = entity;
      Groups = groups;
      if (entity.ResultColumns == null)
      {
        entity.ResultColumns = new DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table.ColumnsEntity();
      }
      ResultTable = new PlaResultTableModel(entity.ResultColumns, AnyDetailedFitMessage, AnyDetailedConfidenceInterval);
      if (entity.SettingColumns == null)
      {
        entity.SettingColumns = new DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table.ColumnsEntity();
      }
      SettingsTable = new PlaSettingTableModel(entity.SettingColumns, AnyDetailedFitMessage);
    }


    public override string Name => "PLA";
    /// <summary>
    /// The settings groups are rebuilt only when `data` is non-null. This model is passed directly
    /// as their table-update callback. With null data, the existing groups are kept and only the
    /// base `Update` runs.
    /// </summary>
    public override void Update(IEnumerable<CurveAnalysisGroupData> data)
    {
      if (data != null)
      {
        Groups = PlaSettingsModelFactory.Create(Entity, data, this);
      }
      Update();
    }

    public static PlaModelEntity CreateDefaultEntity()
    {
      return new PlaModelEntity();
    }

    /// <summary>
    /// Every group is updated before the single `UpdateTables` call, so the tables read fully
    /// recomputed results.
    /// </summary>
    public override void UpdateAfterNewData(IEnumerable<CurveAnalysisGroupData> data)
    {
      if (data != null)
      {
        Groups = PlaSettingsModelFactory.Create(Entity, data, this);
      }
      foreach (var group in Groups)
      {
        group.UpdateAfterNewData(Normalize, RelativePotencyType);
      }
      UpdateTables();
    }
  }
}
