using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.VariableEdit
{
    /// <summary>
    /// Variable edit type enumerate 
    /// </summary>
    public enum VariableEditType : int
    {
        /// <summary>
        /// Specify that the variable to edit is solution
        /// </summary>
        Solution = 0,

        /// <summary>
        /// Specify that the variable to edit is concentration
        /// </summary>
        Concentration = 1,

        /// <summary>
        /// Specify that the variable to edit is molecular weight
        /// </summary>
        MolecularWeight = 2,

        /// <summary>
        /// Specify that the variable to edit is user defined variable
        /// </summary>
        UserDefined = 3,

        /// <summary>
        /// Specify that the variable to edit is added user defined variable
        /// </summary>
        AddedUserDefined = 4,

        /// <summary>
        /// Specify that the variable to edit is a control type 
        /// </summary>
        ControlType = 5,

        /// <summary>
        /// Specify that the variable to edit is a mix solution type 
        /// </summary>
        MixSolution = 6
    }
}
