/*
 * Delegates equality to UserDefinedVariableKeyAndType.Equals; every object hashes to 0, so hashed
 * collections using this comparer tell entries apart through Equals alone.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    internal class UserDefinedVariableKeyAndTypeComparer : IEqualityComparer<UserDefinedVariableKeyAndType>
    {
        public bool Equals(UserDefinedVariableKeyAndType x, UserDefinedVariableKeyAndType y)
        {
            return x != null && x.Equals(y);
        }

        public int GetHashCode(UserDefinedVariableKeyAndType obj)
        {
            return 0;
        }
    }
}
