using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveGrouping
{
    /// <summary>
    ///   A group of curves, identified by its group key and long group key.
    /// </summary>
    public class CurveGroupEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CurveGroupEntity" /> class.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="longKey">The long key.</param>
        public CurveGroupEntity(string key, string longKey)
        {
            // The keys are set only here, and their setters are private; a caller cannot change a
            // group's identity after construction, only its IsSelected flag.
            GroupKey = key;
            // The short and long keys are stored as given, and nothing here checks them against
            // each other.
            LongGroupKey = longKey;
        }

        /// <summary>
        /// Gets the group key.
        /// </summary>
        /// <value>The group key.</value>
        public string GroupKey { get; private set; }

        /// <summary>
        /// Gets the long group key.
        /// </summary>
        /// <value>The long group key.</value>
        public string LongGroupKey { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value><c>true</c> if this instance is selected; otherwise, <c>false</c>.</value>
        public bool IsSelected { get; set; }
    }
}
