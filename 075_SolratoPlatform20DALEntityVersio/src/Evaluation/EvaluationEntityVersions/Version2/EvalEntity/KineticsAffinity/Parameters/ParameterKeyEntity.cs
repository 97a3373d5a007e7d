/*
 * Identifies a fitted parameter by an optional Key and a ParameterName. Both are compared
 * ordinally, and a null Key counts as an empty one.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.Parameters
{
    public class ParameterKeyEntity
    {
        public string Key { get; set; }

        public string ParameterName { get; set; }

        private string KeyOrEmpty
        {
            get { return Key ?? string.Empty; }
        }

        public override bool Equals(object obj)
        {
            ParameterKeyEntity parameterKey = obj as ParameterKeyEntity;
            return parameterKey != null &&
                   string.Equals(KeyOrEmpty, parameterKey.KeyOrEmpty, StringComparison.Ordinal) &&
                   string.Equals(ParameterName, parameterKey.ParameterName, StringComparison.Ordinal);
        }

        /// <summary>
        /// Hashes the Key, a colon and the name, or only the name when Key is null or empty. This
        /// way the null and empty keys that Equals treats as equal also hash equally; for example,
        /// Key "A" with name "ka" hashes the string "A:ka".
        /// </summary>
        public override int GetHashCode()
        {
            return ((string.IsNullOrEmpty(Key) ? string.Empty : Key + ":") + ParameterName).GetHashCode();
        }
    }
}
