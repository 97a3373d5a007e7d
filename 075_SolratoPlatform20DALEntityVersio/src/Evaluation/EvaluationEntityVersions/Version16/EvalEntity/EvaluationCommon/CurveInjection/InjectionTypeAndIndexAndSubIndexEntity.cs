namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveInjection
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Class holding the sub injection information in addition to the <see cref="InjectionTypeAndIndexEntity"/>.
    /// </summary>
    [DataContract]
    public class InjectionTypeAndIndexAndSubIndexEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InjectionTypeAndIndexAndSubIndexEntity" /> class.
        /// </summary>
        /// <param name="injectionTypeAndIndexEntity">The instance of the <see cref="InjectionTypeAndIndexEntity"/>.</param>
        /// <param name="subInjectionIndex">Index of the sub injection.</param>
        /// <param name="subInjectionCount">The sub injection count.</param>
        public InjectionTypeAndIndexAndSubIndexEntity(InjectionTypeAndIndexEntity injectionTypeAndIndexEntity,  int subInjectionIndex, int subInjectionCount)
        {
            // The constructor only stores the three values and checks nothing. A null injection
            // entity, or a sub index outside the sub injection count, is kept exactly as it is
            // given.
            this.InjectionTypeAndIndexEntity = injectionTypeAndIndexEntity;
            // The index and the count are stored separately, and nothing here keeps the index
            // below the count. Code that uses them together has to check that itself.
            this.SubInjectionIndex = subInjectionIndex;
            this.SubInjectionCount = subInjectionCount;
        }

       /// <summary>
        /// Gets or sets the <see cref="InjectionTypeAndIndexEntity"/>.
        /// </summary>
        [DataMember]
        public InjectionTypeAndIndexEntity InjectionTypeAndIndexEntity { get; set; }

        /// <summary>
        /// Gets or sets the index of the sub injection.
        /// </summary>
        [DataMember]
        public int SubInjectionIndex { get; set; }

        /// <summary>
        /// Gets or sets the sub injection count.
        /// </summary>
        [DataMember]
        public int SubInjectionCount { get; set; }
    }
}
