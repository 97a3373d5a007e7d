using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.Parameters
{
    /// <summary>
    /// <para>
    /// Identifies a unique parameter within a series.
    /// </para>
    /// <para>
    /// To identify which parameter, both parts of this class must be set.
    /// </para>
    /// </summary>
    public class ParameterIdentifierEntity
    {
        /// <summary>
        /// Both Key and ParameterName must be set to name one parameter.
        /// </summary>
        public string Key { get; set; }

        public string ParameterName { get; set; }

    }
}
