/*
 * A value-equality key for fitted parameters that combines an optional Key with a ParameterName,
 * comparing both ordinally.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.Settings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.Parameters
{
    public class ParameterKeyEntity
    {
        public string Key { get; set; }
        public string ParameterName { get; set; }

        /// <summary>
        /// Treats a null Key as empty, so {Key=null, ParameterName="ka"} equals {Key="",
        /// ParameterName="ka"}; ParameterName is not mapped this way, but two null names still
        /// compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as ParameterKeyEntity;
            return other != null &&
                   string.Equals(KeyOrEmpty, other.KeyOrEmpty, StringComparison.Ordinal) &&
                   string.Equals(ParameterName, other.ParameterName, StringComparison.Ordinal);
        }

        /// <summary>
        /// Hashes "A:ka" for Key "A" and only "ka" when Key is null or empty, which agrees with
        /// Equals; changing either property while the object is a dictionary key would strand its
        /// entry.
        /// </summary>
        public override int GetHashCode()
        {
            return (
                (!string.IsNullOrEmpty(Key) ? Key + ":" : string.Empty) +
                ParameterName).GetHashCode();
        }

        private string KeyOrEmpty
        {
            get { return Key ?? string.Empty; }
        }
    }
}
