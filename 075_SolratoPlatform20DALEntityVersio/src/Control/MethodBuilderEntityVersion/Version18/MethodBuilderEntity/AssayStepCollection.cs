namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;

    /// <summary>
    /// A collection of assay steps.
    /// </summary>
    [DataContract(Name = "AssayStepList")]
    public class AssayStepCollection : IEnumerable<AssayStep>
    {
        #region Properties
        /// <summary>
        /// Gets or sets the step list.
        /// </summary>
        /// <value>The step list.</value>
        [DataMember]
        public List<AssayStep> StepList { get; set; }

        public AssayStepCollection()
        {
            StepList = new List<AssayStep>();
        }

        /// <summary>
        /// Gets or sets the <see cref="AssayStep"/> at the specified index.
        /// </summary>
        /// <value>
        /// The <see cref="AssayStep"/> at the specified index.
        /// </value>
        /// <param name="index">The index.</param>
        /// <returns>The assay step.</returns>
        public AssayStep this[int index] 
        {
            get
            {
                // Delegates to the list, so an index out of range throws
                // ArgumentOutOfRangeException.
                return this.StepList[index];
            }

            set
            {
                this.StepList[index] = value;
            }
        }
        #endregion

        /// <summary>
        /// Gets the enumerator.
        /// </summary>
        /// <returns>The steps enumerator.</returns>
        public IEnumerator<AssayStep> GetEnumerator() 
        {
            // The constructor creates StepList, so it is null only when deserialized without it,
            // and enumerating it then throws.
            return this.StepList.GetEnumerator();
        }

        /// <summary>
        /// Gets the enumerator.
        /// </summary>
        /// <returns>The enumerator.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.StepList.GetEnumerator();
        }

        /// <summary>
        /// Gets the count of steps.
        /// </summary>
        /// <value>The count.</value>
        public int Count
        {
            get
            {
                // Uses the LINQ Count extension, which takes the List count directly; it throws if
                // StepList is null.
                return this.StepList.Count();
            }
        }
    }
}
