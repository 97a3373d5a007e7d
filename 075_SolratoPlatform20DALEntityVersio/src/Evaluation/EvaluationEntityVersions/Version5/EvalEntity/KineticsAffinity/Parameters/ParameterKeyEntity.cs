using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.KineticsAffinity.Parameters
{
    /// <summary>
    /// A unique identifier for a parameter. Is used as the item key in the evaluation item
    /// result dictionary in the fit model.
    /// </summary>
    public class ParameterKeyEntity 
    {
        /// <summary>
        /// Gets or sets the key.
        /// </summary>
        /// <value>The key.</value>
        public string Key { get; set; }

        /// <summary>
        /// Gets or sets the name of the parameter.
        /// </summary>
        /// <value>The name of the parameter.</value>
        public string ParameterName { get; set; }

        /// <summary>
        /// Treats a null key like an empty key, so Equals matches a key of null and a key of empty
        /// string.
        /// </summary>
        private string KeyOrEmpty { get { return Key ?? string.Empty; } }

        /// <summary>
        /// Two keys are equal when Key, with null taken as empty, and ParameterName match by
        /// ordinal comparison.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as ParameterKeyEntity;
            return other != null
                   && string.Equals(this.KeyOrEmpty, other.KeyOrEmpty, StringComparison.Ordinal)
                   && string.Equals(this.ParameterName, other.ParameterName, StringComparison.Ordinal);
        }

        /// <summary>
        /// An empty or null Key hashes as the bare name, e.g. Key "a", name "ka" hashes "a:ka", and
        /// Key null, name "ka" hashes "ka", matching Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return ((string.IsNullOrEmpty(this.Key) ? string.Empty : this.Key + ":") + this.ParameterName).GetHashCode();
        }
    }
}
