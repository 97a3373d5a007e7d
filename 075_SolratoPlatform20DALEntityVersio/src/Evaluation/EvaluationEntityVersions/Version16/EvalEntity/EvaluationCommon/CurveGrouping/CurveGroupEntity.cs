namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveGrouping
{
    /// <summary>
    /// Model to hold a key for curve group.
    /// </summary>
    public class CurveGroupEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CurveGroupEntity"/> class.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="longKey">The long key.</param>
        public CurveGroupEntity(string key, string longKey)
        {
            // Both keys are settable only here, through the private setters, so they stay fixed
            // for the life of the instance. Only IsSelected can change afterwards.
            this.GroupKey = key;
            this.LongGroupKey = longKey;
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
