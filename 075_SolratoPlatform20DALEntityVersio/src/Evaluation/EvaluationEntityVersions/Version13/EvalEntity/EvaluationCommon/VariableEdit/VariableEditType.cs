/*
 * Lists variable edit kinds; Solution is 0, UserDefined 3, Dilution 7.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.VariableEdit
{
  public enum VariableEditType
  {
    Solution, Concentration, MolecularWeight, UserDefined, AddedUserDefined, ControlType, MixSolution, Dilution
  }
}
