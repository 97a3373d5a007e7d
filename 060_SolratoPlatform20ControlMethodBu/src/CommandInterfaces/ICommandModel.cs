using System;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.MethodBuilderModel.CommandModels;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;
using System.Collections.Generic;

namespace Solrato.Platform20.Control.MethodBuilderModel.CommandInterfaces
{
  /// <summary>
  /// Base interface for a command
  /// </summary>
  public interface ICommandModel : IPredipAndMixValueChange
  {
    /// <summary>
    /// Type of command
    /// </summary>
    CommandType CommandType { get; }

    /// <summary>
    /// List of variables
    /// </summary>
    ICustomVariablesModel CustomVariables { get; }

    /// <summary>
    /// Interface to handle the flow path in the Instrument
    /// </summary>
    IFlowPathModel FlowPath { get; }

    /// <summary>
    /// Interface for positioning settings of the command
    /// </summary>
    IPositioningGroupModel PositioningGroup { get; }

    /// <summary>
    /// Interface for informing about parameter changes
    /// </summary>
    IVariableChangedModel VariableChanged { get; }

    /// <summary>
    /// Interface for possible concentration unit changes at a cycle injection command
    /// </summary>
    IConcentrationUnitProvider ConcentrationUnitProvider { get; }

    /// <summary>
    /// Unique Identifier on the level of a cycle or injection of immobilization steps
    /// </summary>
    CommandIdentifier CommandIdentifier { get; }

    /// <summary>
    /// Access to point to all synchronizable values
    /// </summary>
    IParameterContext ParameterContext { get; }
    /// <summary>
    /// Returns the sub-command at the given index, for commands made of several parts.
    /// </summary>
    ICommandModel GetChild(int childIndex);
  }

  /// <summary>
  /// Concentration unit that cycle injection commands expose, so changes to it can be noticed.
  /// </summary>
  public interface IConcentrationUnitProvider
  {
    ConcentrationUnit ConcentrationUnit { get; }
  }

  /// <summary>
  /// One named custom variable. The value is untyped, so ValueType tells how to read Value.
  /// </summary>
  public interface ICustomVariableModel
  {
    string Name { get; set; }

    VariableValueType ValueType { get; set; }

    object Value { get; set; }

    /// <summary>
    /// Read only, unlike the other members, so a variable keeps its identity when renamed.
    /// </summary>
    int Id { get; }
  }

  /// <summary>
  /// Defines capabilities of a list of variables
  /// </summary>
  public interface ICustomVariablesModel
  {
    /// <summary>
    /// Returns all defined variables
    /// </summary>
    IEnumerable<ICustomVariableModel> CustomVariables { get; }

    /// <summary>
    /// Try if a custom variable could have the specified name
    /// </summary>
    /// <param name="newName">Name to verify</param>
    /// <param name="allowOneMatchingInstance">in a combo box editor this causes a problem.</param>
    /// <returns>Result of the verification</returns>
    CustomVariableValidationResult ValidateCustomVariable(string newName, bool allowOneMatchingInstance);
  }

  /// <summary>
  /// Interface to handle flow paths for commands
  /// </summary>
  public interface IFlowPathModel
  {
    /// <summary>
    /// Access to the assigned flow path. 
    /// It is read only in first step because no specific handling is required at this point
    /// </summary>
    IReadOnlyCollection<int> FlowCellsInOrder { get; }
    /// <summary>
    /// Mutable list, unlike the read only FlowCellsInOrder.
    /// </summary>
    List<string> UnusableFlowParts { get; }

    /// <summary>
    /// Setter for the assigned flow path. 
    /// </summary>
    /// <param name="flowCellsInOrder">The list of flow paths</param>
    void AssignFlowCellsInOrder(IEnumerable<int> flowCellsInOrder);

    /// <summary>
    /// Tells whether the flow path value is fixed.
    /// </summary>
    bool IsFixedFlowPathValue { get; }

    /// <summary>
    /// Same flag as IsFixedFlowPathValue, for the flanking flow path.
    /// </summary>
    bool IsFixedFlankingFlowPathValue { get; }
  }

  /// <summary>
  /// Interface to change positioning-relevant settings
  /// </summary>
  public interface IPositioningGroupModel
  {
    /// <summary>
    /// Access to the group type a command is using. 
    /// When changed the command must assure that the positioning values are set to default
    /// </summary>
    PositioningGroupType GroupType { get; set; }

    /// <summary>
    /// Required data for positioning command on a immobilization step, so the step can access only the 
    /// data which is relevant for positioning. However, the relevant group would be the same.
    /// 
    /// Cycle commands will return null, as the individual groups would be relevant.
    /// </summary>
    PositioningGroup PositioningGroupDataModel { get; }

    ///<summary>
    ///Index of this command in the parent
    ///</summary>
    int GroupIndex { get; }
  }

  /// <summary>
  /// All commands show the predip parameter, allow to change the value and then synchronize to all relevant values
  /// </summary>
  public interface IPredipModel
  {
    /// <summary>
    /// The property is required as some commands have this value as fixed property
    /// </summary>
    bool UsePredipPosition { get; set; }
  }

  /// <summary>
  /// Interface to react on predip or mix change of a command
  /// </summary>
  public interface IPredipAndMixValueChange
  {
    /// <summary>
    /// Mix change value reaction
    /// </summary>
    IValueChangeReaction<bool> IsMixChange { get; }

    /// <summary>
    /// Predip change value reaction
    /// </summary>
    /// <param name="predipType">If predip is changed don't let the position group factory decide, it should stick.</param>
    /// <returns>Value change reaction</returns>
    IValueChangeReaction<bool> PredipChange(PositionGroupType predipType);

    /// <summary>
    /// Value reaction when SinglePosition or Bottle changes, only Handinject position and polypart commands have to react
    /// </summary>
    /// <param name="rowType">The value change to reactg</param>
    /// <returns>Command implementation</returns>
    IValueChangeReaction<bool> ClearSolutionsInCycle(PositionRowType rowType);
  }

  /// <summary>
  /// Interface for handling relevant actions on parameter changes on a command
  /// </summary>
  public interface IVariableChangedModel
  {
    /// <summary>
    /// Call if group for a command is changed
    /// </summary>
    void ResetPositioningGroupToDefault(PositioningGroupType positioningGroupType);

    /// <summary>
    /// Clears the solutions this command was given in its cycles.
    /// </summary>
    void ResetSolutionForCommandInCycles();
  }
}
