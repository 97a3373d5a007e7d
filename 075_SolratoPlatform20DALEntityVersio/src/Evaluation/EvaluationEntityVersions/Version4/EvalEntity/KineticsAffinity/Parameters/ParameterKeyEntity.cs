using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.Parameters
{
    /// <summary>
    /// Key used to reference fit result parameters and injection variables from other parts of the data.
    /// </summary>
    public class ParameterKeyEntity
    {
        /// <summary>
        /// A null Key and an empty Key count as the same key. Equals and GetHashCode must both keep
        /// this rule, or dictionary lookups will fail.
        /// </summary>
        public string Key { get; set; }
        public string ParameterName { get; set; }
        
        private string KeyOrEmpty { get { return Key ?? String.Empty; } }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            var rhs = obj as ParameterKeyEntity;
            return rhs != null
                   && String.Equals(KeyOrEmpty, rhs.KeyOrEmpty, StringComparison.Ordinal)
                   && String.Equals(ParameterName, rhs.ParameterName, StringComparison.Ordinal);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // The hash is taken from the text "Key:ParameterName", or from ParameterName alone
            // when Key is null or empty. For example, Key "A" with ParameterName "ka" hashes
            // "A:ka". Keys that are equal under Equals therefore always hash the same.
            return ((!String.IsNullOrEmpty(Key) ? Key + ":" : String.Empty) + ParameterName).GetHashCode();
        }
    }
}
