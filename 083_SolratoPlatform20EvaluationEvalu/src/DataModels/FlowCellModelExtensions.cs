namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
  using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.DataEntities;

  public static class FlowCellModelExtensions
  {
    /// <summary>Converts flow cell model to entity.</summary>
    /// <param name="flowCellModel">Flow cell model.</param>
    /// <returns>Flow cell entity.</returns>
    public static FlowCellEntity ToEntity(this FlowCellModel flowCellModel)
    {
      var flowCellEntity = new FlowCellEntity();

      if (flowCellModel.IsSingle)
      {
        // N/A leaves both entity fields at their defaults.
        flowCellEntity.PrimaryFlowCell = flowCellModel.ToSingle();
      }

      if (flowCellModel.IsSubtracted)
      {
        (flowCellEntity.PrimaryFlowCell, flowCellEntity.SecondaryFlowCell) = flowCellModel.ToSubtracted();
      }

      return flowCellEntity;
    }

    /// <summary>Converts flow cell entity to model.</summary>
    /// <param name="flowCellEntity">Flow cell entity.</param>
    /// <returns>Flow cell model.</returns>
    public static FlowCellModel ToModel(this FlowCellEntity flowCellEntity)
    {
      // A negative primary or a negative secondary falls through to N/A instead of throwing.
      if (flowCellEntity.PrimaryFlowCell > 0 && flowCellEntity.SecondaryFlowCell == 0)
      {
        return FlowCellModel.CreateSingle(flowCellEntity.PrimaryFlowCell);
      }

      if (flowCellEntity.PrimaryFlowCell > 0 && flowCellEntity.SecondaryFlowCell > 0)
      {
        return FlowCellModel.CreateSubtracted(flowCellEntity.PrimaryFlowCell, flowCellEntity.SecondaryFlowCell);
      }

      return FlowCellModel.NotApplicable;
    }

    /// <summary>Checks equality between flow cell model and entity.</summary>
    /// <param name="flowCellModel">Flow cell model.</param>
    /// <param name="flowCellEntity">Flow cell entity.</param>
    /// <returns>Equality flag.</returns>
    public static bool EqualsEntity(this FlowCellModel flowCellModel, FlowCellEntity flowCellEntity)
    {
      // Int locals let the short values from the model compare directly with the entity fields.
      var primaryFlowCell = 0;
      var secondaryFlowCell = 0;
      if (flowCellModel.IsSingle)
      {
        primaryFlowCell = flowCellModel.ToSingle();
      }

      if (flowCellModel.IsSubtracted)
      {
        (primaryFlowCell, secondaryFlowCell) = flowCellModel.ToSubtracted();
      }

      // N/A matches only an entity whose fields are both 0.
      return primaryFlowCell == flowCellEntity.PrimaryFlowCell && secondaryFlowCell == flowCellEntity.SecondaryFlowCell;
    }
  }
}
