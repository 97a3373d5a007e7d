using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.KineticsAffinity.Parameters
{
    /// <summary>
    /// Key uniquely describing a parameter. The Key parameter is only applicable when there are
    /// multiple parameters with the same parameter name, for example multiple C parameters in
    /// a BivalentAnalyte1ToBivalentAnalyte2 model.
    /// </summary>
    public class ParameterKeyEntity
    {
        /// <summary>
        /// Null and empty Key are treated alike in Equals and in GetHashCode.
        /// </summary>
        public string Key { get; set; }
        public string ParameterName { get; set; }

        private string KeyOrEmpty
        {
            get { return Key ?? String.Empty; }
        }


        public override bool Equals(object obj)
        {
            var other = obj as ParameterKeyEntity;
            // The comparison is ordinal and case sensitive on both parts.
            return other != null && String.Equals(KeyOrEmpty, other.KeyOrEmpty, StringComparison.Ordinal) && string.Equals(ParameterName, other.ParameterName, StringComparison.Ordinal);
        }

        public override int GetHashCode()
        {
            // The hash is taken over "Key:ParameterName". For example Key "1" and name "C" give
            // "1:C", while a null key gives just "C".
            return ((!string.IsNullOrEmpty(Key) ? Key + ":" : String.Empty) + ParameterName).GetHashCode();
        }
    }
}
