/*
 * Abstract base for an evaluation item that ties the item's entity to a marker model, a curve
 * filter model and a data provider. The pending-update flags are stored on the entity. Each flag
 * setter writes only on a real change and then raises HasPendingResultUpdatesStatusChanged, and
 * HasPendingResultUpdates ORs those flags with a curve-exclude check computed from the marker
 * model. SynchronizeMarkers gathers the curves with pending exclude and marker changes, logs
 * exclusions to the audit trail, and then aligns local marker assignments with the global ones.
 * Derived classes supply the used features and may override the candidate curves, the denied
 * assignments and the result update on exclusions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Features;
using Solrato.Platform20.Evaluation.EvaluationManagement.GuiState;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerAssignment;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.Common.XmlSerialization;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Item
{
  public abstract class EvaluationItemModel : ItemModelBase, IMarkerModelOwner, ICurveExcludeAuditTrailLogger, IFeatureOwner
  {
    private readonly IEvaluationItemDataProvider _dataProvider;

    /// <summary>
    /// Gets the features which are needed (if available)
    /// </summary>
    public abstract IEnumerable<Feature> GetUsedFeatures();

    /// <summary>
    /// EvaluationItemModel constructor
    /// </summary>
    /// <param name="markerModel"> current marker model from testCurves</param>
    /// 
    /// <param name="filterModel"> current filter model from testCurves</param>
    /// 
    /// <param name="entity">evaluationItemEntity</param>
    /// <param name="dataProvider">dataProvider</param>
    /// <param name="evaluationItemAuditTrailLogger"></param>
    protected EvaluationItemModel(IEvaluationItemDataProvider dataProvider,
      MarkerModel markerModel, CurveFilterModel filterModel, EvaluationItemEntity entity, IEvaluationItemAuditTrailLogger evaluationItemAuditTrailLogger)
    {
      // dataProvider and markerModel are required and checked here. The entity is read two lines
      // below, so it must not be null either. filterModel and the logger are stored unchecked.
      _dataProvider = dataProvider ?? throw new ArgumentNullException(nameof(dataProvider));
      
      MarkerModel = markerModel ?? throw new ArgumentNullException(nameof(markerModel));
      CurveFilterModel = filterModel;
      Entity = entity;
      EvaluationItemAuditTrailLogger = evaluationItemAuditTrailLogger;
      // Writing the entity's own value back through the setter hits its equality check and returns
      // at once, so construction neither rewrites the entity nor raises the status event.
      HasPendingReportPointEditUpdates = entity.HasPendingReportPointEditUpdates;
    }

    public event EventHandler<EventArgs> HasPendingResultUpdatesStatusChanged;

    /// <summary>
    /// The pending-update flags are stored on this entity, so any other holder of the same entity
    /// object sees the same flag values.
    /// </summary>
    private EvaluationItemEntity Entity { get; }

    /// <summary>
    /// Both helpers are fetched from the data provider on every access rather than copied at
    /// construction.
    /// </summary>
    protected IEvaluationCurveProvider EvaluationCurveProvider => _dataProvider.CurveProvider;
#pragma warning disable CA1721
    protected ISingleRunAndChannelChecker SingleRunAndChannelChecker => _dataProvider.SingleRunAndChannelChecker;
#pragma warning restore CA1721

    public IEvaluationItemAuditTrailLogger EvaluationItemAuditTrailLogger { get; }
    public CurveFilterModel CurveFilterModel { get; }
    public MarkerModel MarkerModel { get; }
    public IEvaluationItemGuiState GuiStateBase { get; protected set; }

    /// <summary>
    /// Example: with no pending exclude curves and only HasPendingVariableEditUpdates true, the
    /// result is true. The exclude part is recomputed on every read, which runs a marker model
    /// query over the candidate curves.
    /// </summary>
    public bool HasPendingResultUpdates => HasPendingCurveExcludeUpdates || HasPendingReportPointEditUpdates || HasPendingVariableEditUpdates || HasPendingEvaluationRunPropertiesEditUpdates;

    /// <summary>
    /// Has no stored value. Each read asks the marker model which of the candidate curve keys have
    /// pending exclude updates, and returns true if that list is non-empty.
    /// </summary>
    public bool HasPendingCurveExcludeUpdates => GetPendingExcludeUpdateCurveKeys().Count > 0;

    public bool HasPendingReportPointEditUpdates
    {
      get => Entity.HasPendingReportPointEditUpdates;
      set
      {
        // The early return keeps no-op assignments from raising the event. For example, setting
        // true while the entity already holds true raises nothing.
        if (value == Entity.HasPendingReportPointEditUpdates) return;

        Entity.HasPendingReportPointEditUpdates = value;
        OnHasPendingResultUpdatesStatusChanged();
      }
    }

    /// <summary>
    /// 
    /// HasPendingVariableEditUpdates is not implemented for Affinity (an no real functionality implemented).
    /// It is only here to not show an AssayContent-EvaluationTemplate in the result table once any Affinity evaluation has been
    /// released (which will set the pending variable update status on the template level).
    /// This status should be revised to only compare relevant settings for the Affinity(or CVA/MVA) case.
    /// 
    /// </summary>
    public bool HasPendingVariableEditUpdates
    {
      get => Entity.HasPendingVariableEditUpdates;
      set
      {
        if (value == Entity.HasPendingVariableEditUpdates) return;

        Entity.HasPendingVariableEditUpdates = value;
        OnHasPendingResultUpdatesStatusChanged();
      }
    }

    public bool HasPendingEvaluationRunPropertiesEditUpdates
    {
      get => Entity.HasPendingEvaluationRunPropertiesEditUpdates;
      set
      {
        if (value == Entity.HasPendingEvaluationRunPropertiesEditUpdates) return;

        Entity.HasPendingEvaluationRunPropertiesEditUpdates = value;
        OnHasPendingResultUpdatesStatusChanged();
      }
    }

    /// <summary>
    /// Unlike the other flags, this one is a plain property. It is not stored on the entity, not
    /// part of HasPendingResultUpdates, and raises no event.
    /// </summary>
    public bool HasPendingMarkerDefinitionsUpdates { get; set; }

    public bool HasPendingCurveExcludeUpdatesForChangedExclusions(
      IEnumerable<MarkerAssignmentModel> changedMarkerAssignments, bool isRemoval)
    {
      // Only curves in this item's candidate set (by default the filtered curves) are considered
      // by the marker model.
      var pendingResultUpdateCandidateCurveKeys = PendingResultUpdateCandidateCurveKeys();
      return MarkerModel.HasPendingCurveExcludeUpdatesForChangedExclusions(changedMarkerAssignments, isRemoval,
        pendingResultUpdateCandidateCurveKeys);
    }

    public EvaluationItemSynchronizeMarkerResult SynchronizeMarkers()
    {
      // Both curve sets are collected before logging and synchronizing. The returned result
      // therefore describes the pending state as it stood before local assignments were aligned
      // with global ones.
      var allCurveModelKeys = GetPendingExcludeUpdateCurveKeys();
      var changedExcludeCurves = CurveFilterModel.CurvesFor(allCurveModelKeys);

      var allCurveModelKeysWithPendingMarkerAssignment = GetPendingCurveMarkerUpdateCurveKeys();
      var changedLabelCurves = CurveFilterModel.CurvesFor(allCurveModelKeysWithPendingMarkerAssignment);

      EvaluationItemSynchronizeMarkerResult result = new EvaluationItemSynchronizeMarkerResult(changedExcludeCurves,
        changedLabelCurves);
      MarkerModel.LogCurveExcludeToAuditTrailAtSynchronize(PendingResultUpdateCandidateCurveKeys().ToList());
      MarkerModel.SynchronizeLocalMarkerAssignmentsWithGlobal();

      return result;
    }

    /// <summary>
    /// Lets outside code raise the status event after exclude state changes that do not pass
    /// through this model's setters.
    /// </summary>
    public void PendingCurveExcludeStatusChanged()
    {
      OnHasPendingResultUpdatesStatusChanged();
    }

    private List<IKey> GetPendingExcludeUpdateCurveKeys()
    {
      return MarkerModel.GetPendingExcludeResultUpdateCurveKeys(PendingResultUpdateCandidateCurveKeys());
    }

    private IEnumerable<IKey> GetPendingCurveMarkerUpdateCurveKeys()
    {
      return MarkerModel.GetPendingMarkerResultUpdateCurveKeys(PendingResultUpdateCandidateCurveKeys());
    }

    protected IEnumerable<IKey> GetAllCurveRelations(List<IKey> curveKeys)
    {
      // Example: keys [A] with relations [B, A] give [B, A, A], and Distinct reduces that to [B,
      // A]. The input keys are always present, even when there are no relations.
      var keys = MarkerModel.GetAllCurveRelations(curveKeys).ToList();
      keys.AddRange(curveKeys);
      
      return  keys.Distinct().ToList(); // ToList() is important to make sure Distinct() is executed immediately and set the List<T> type
    }
    
    protected IEnumerable<IKey> GetCurveChildRelations(List<IKey> curveKeys)
    {
      // Same merge as GetAllCurveRelations, but only child relations are added to the input keys.
      var keys = MarkerModel.GetCurveChildRelations(curveKeys).ToList();
      keys.AddRange(curveKeys);

      return keys.Distinct().ToList(); // ToList() is important to make sure Distinct() is executed immediately and set the List<T> type
    }

    public virtual IEnumerable<MarkerAssignmentModel> DeniedAssignments(
      IEnumerable<MarkerAssignmentModel> assignments,
      bool isRemove,
      bool isRequestingMarkerModel)
    {
      // By default nothing is denied. Derived classes can override this to return the assignments
      // they refuse.
      return new List<MarkerAssignmentModel>();
    }

    protected virtual IEnumerable<ICurveModel> PendingResultUpdateCandidateCurves()
    {
      // Every pending-update query goes through this set, so an override changes what
      // HasPendingCurveExcludeUpdates, SynchronizeMarkers and the exclusion check consider.
      return CurveFilterModel.FilteredCurves;
    }

    private IEnumerable<IKey> PendingResultUpdateCandidateCurveKeys()
    {
      // Returns a deferred projection, so each caller re-enumerates the candidate curves.
      return PendingResultUpdateCandidateCurves().Select(c => c.CurveKey);
    }

    protected IEnumerable<ICurveDataModel> CreateControlCurvesList()
    {
      // Keeps included curves with at least one control injection. ToList takes a snapshot, so
      // later changes to the included curves do not show up in the result.
      return EvaluationCurveProvider.IncludedCurves.Where(c => c.InjectionModels.Any(IsControl)).ToList();
    }

    [SuppressMessage("ReSharper", "MergeIntoPattern", Justification = "Current style")]
    private static bool IsControl(IInjectionModel injectionModel)
    {
      // Negative, positive and blank controls count as control for each known injection type, and
      // a dual injection counts if either side is one. Any other injection type throws
      // ArgumentException, which escapes CreateControlCurvesList.
      switch (injectionModel)
      {
        case IInjectionModelAba aba:
          return aba.ControlType == ControlDataModelType.NegativeControl ||
                 aba.ControlType == ControlDataModelType.PositiveControl ||
                 aba.ControlType == ControlDataModelType.BlankControl;
        case IInjectionModelCommon common:
          return common.ControlType == ControlDataModelType.NegativeControl ||
                 common.ControlType == ControlDataModelType.PositiveControl ||
                 common.ControlType == ControlDataModelType.BlankControl;
        case IInjectionModelDual dual:
          return dual.A.ControlType == ControlDataModelType.NegativeControl ||
                 dual.A.ControlType == ControlDataModelType.PositiveControl ||
                 dual.A.ControlType == ControlDataModelType.BlankControl ||
                 dual.B.ControlType == ControlDataModelType.NegativeControl ||
                 dual.B.ControlType == ControlDataModelType.PositiveControl ||
                 dual.B.ControlType == ControlDataModelType.BlankControl;
        default:
          throw new ArgumentException("Injection type not supported.", nameof(injectionModel));
      }
    }

    public void UpdateResultForCurveExcludeChanges(IReadOnlyList<ICurveModel> changedExcludeCurves)
    {
      // The derived result update runs first, and only then is the status event raised, so
      // listeners observe the updated state.
      UpdateItemResultForCurveExcludeChanges(changedExcludeCurves);

      PendingCurveExcludeStatusChanged();
    }

    protected virtual void UpdateItemResultForCurveExcludeChanges(IReadOnlyList<ICurveModel> changedExcludeCurves)
    {
    }

    public ItemEntityBase CloneItemEntity()
    {
      // Clones by writing EntityBase to an XML string and parsing that string back, so the copy is
      // built from the text instead of by sharing references.
      var itemEntityXmlSerializer = new XmlSerializer<ItemEntityBase>();
      ItemEntityBase itemEntityCloned =
        itemEntityXmlSerializer.ParseXml(itemEntityXmlSerializer.ToXmlString(EntityBase));

      return itemEntityCloned;
    }

    private void OnHasPendingResultUpdatesStatusChanged()
    {
      HasPendingResultUpdatesStatusChanged?.Invoke(this, EventArgs.Empty);
    }

    protected static IEnumerable<Feature> GetUsedInjectionFeatures(VariableAndResponseInjectionsModel variableAndResponseInjectionsModel)
    {
      var list = new List<Feature>();
      // Example: a Dual variable injection with a Common response injection yields one Dual
      // InjectionFeature. If neither injection is Dual, the list is empty.
      if (variableAndResponseInjectionsModel.VariableInjection.InjectionType == InjectionDataModelType.Dual ||
          variableAndResponseInjectionsModel.ResponseInjection.InjectionType == InjectionDataModelType.Dual)
      {
        list.Add(new InjectionFeature(InjectionFeatureValue.Dual));
      }
      return list;
    }

    public void LogCurveExcluded(IKey curveKey)
    {
      // Excluding passes isRemoved false, so the entry reads "Excluded sensorgram from <item
      // name>: <curve info>".
      LogCurveExcludeAction(curveKey, false);
    }

    public void LogCurveIncluded(IKey curveKey)
    {
      LogCurveExcludeAction(curveKey, true);
    }

    private void LogCurveExcludeAction(IKey curveKey, bool isRemoved)
    {
      var sensorgram = isRemoved ? "Included" : "Excluded";
      string curveInfo = sensorgram + " sensorgram from " + Name + ": " + GetCurveInfo(curveKey);
      EvaluationItemAuditTrailLogger.AddLogEntry(curveInfo);
    }

    private string GetCurveInfo(IKey curveKey)
    {
      // The key is resolved through the filter model, so the curve must be known there for the log
      // text to be built.
      var curveModel = CurveFilterModel.CurveFor(curveKey);
      var curveInfo = CurveIdentifierStringProvider.CurveInfo(curveModel);
      return curveInfo;
    }
  }
}
