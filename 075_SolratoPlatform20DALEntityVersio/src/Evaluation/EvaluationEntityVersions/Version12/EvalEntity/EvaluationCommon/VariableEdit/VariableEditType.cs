/*
 * Lists the kinds of variable edit, numbered 0 for Solution through 7 for Dilution.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.VariableEdit
{
  public enum VariableEditType
  {
    Solution, Concentration, MolecularWeight, UserDefined, AddedUserDefined, ControlType, MixSolution, Dilution
  }
}
