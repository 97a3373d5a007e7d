namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity
{
    using System.Collections.Generic;
    using System.Collections;
    using System.Runtime.Serialization;


    /// <summary>
    /// The assay step cycle runs.
    /// </summary>
    [DataContract(Name = "AssayStepCycleRunList")]
    public sealed class AssayStepCycleRunCollection : IEnumerable<CycleInstance>
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AssayStepCycleRunCollection"/> class.
        /// </summary>
        public AssayStepCycleRunCollection()
        {
            // Only set in the constructor; the data contract serializer does not run constructors,
            // so after loading the list can be null if the stored data has none.
            CycleInstanceList = new List<CycleInstance>();    
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the cycle instance list.
        /// </summary>
        /// <value>The cycle instance list.</value>
        [DataMember]
        public List<CycleInstance> CycleInstanceList { get; set; }

        #endregion
        #region Public Methods

        /// <summary>
        /// Implementation from IEnumerator<CycleInstance>.
        /// </summary>
        /// <returns>The enumerator.</returns>
        IEnumerator<CycleInstance> IEnumerable<CycleInstance>.GetEnumerator()
        {
            // Enumeration is explicit-interface only, so foreach must go through
            // IEnumerable<CycleInstance>; it throws if the list is null.
            return CycleInstanceList.GetEnumerator();
        }

        /// <summary>
        /// Implementation from IEnumerator.
        /// </summary>
        /// <returns>The enumerator.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return CycleInstanceList.GetEnumerator();
        }

        #endregion

    }
}
