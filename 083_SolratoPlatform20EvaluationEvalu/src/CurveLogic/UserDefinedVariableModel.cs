using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic
{
    /// <summary>
    /// Holds the attributes of the UserDefinedVariable and his InjectionType and Index
    /// </summary>
    public class UserDefinedVariableModel
    {
        public InjectionTypeAndIndexModel InjectionTypeAndIndexModel { get; private set; }
        public IUserDefinedVariable UserDefinedVariable { get; private set; }

        public UserDefinedVariableModel(InjectionTypeAndIndexModel injectionTypeAndIndexModel, IUserDefinedVariable userDefinedVariable)
        {
            InjectionTypeAndIndexModel = injectionTypeAndIndexModel;
            UserDefinedVariable = userDefinedVariable;
        }
    }

    /// <summary>
    /// In this class we compare user defined variables. We only compare the Injection and Index, the key of the variable
    /// and whether the value is numeric or not.
    /// </summary>
    public class UserDefinedVariableTypeComparer : IEqualityComparer<UserDefinedVariableModel>
    {
        /// <summary>
        /// The method compares two UserDefinedVariableModels and returns true if they are the same otherwise returns false
        /// </summary>
        /// <param name="x">First instance of the UserDefinedVariableModel class</param>
        /// <param name="y">Second instance of the UserDefinedVariableModel class</param>
        /// <returns>true if the two UserDefinedVariableModels are the same otherwise returns false</returns>
        public bool Equals(UserDefinedVariableModel x, UserDefinedVariableModel y)
        {
            // Two nulls are equal and a single null is not, so the member checks below only see
            // non-null models.
            if (x == null && y == null) { return true; }
            if (x == null || y == null) { return false; }
            if (!Equals(x.InjectionTypeAndIndexModel, y.InjectionTypeAndIndexModel)) { return false; }
            // Keys compare ordinally, so keys differing only in case are different variables.
            if (!x.UserDefinedVariable.Key.Equals(y.UserDefinedVariable.Key, System.StringComparison.Ordinal)) { return false; }
            // Variables with the same key are still different when one holds a number and the
            // other does not.
            if (x.UserDefinedVariable.IsNumericalValue != y.UserDefinedVariable.IsNumericalValue) { return false; }

            return true;
        }

        /// <summary>
        /// Because equality comparers are used, this method just needs to return a valid hash code for the 
        /// passed instance and not the actual hash code.
        /// </summary>
        /// <param name="obj">the object to calculate the hash code for</param>
        /// <returns>the hash code of the object.</returns>
        public int GetHashCode(UserDefinedVariableModel obj)
        {
            if (obj == null) { throw new System.ArgumentNullException(nameof(obj)); }
            // Hashes only the injection type and index, a field Equals also compares, so equal
            // models always share a hash; null gives an exception because hash sets do not pass
            // null here.
            return obj.InjectionTypeAndIndexModel.GetHashCode();
        }
    }
}
