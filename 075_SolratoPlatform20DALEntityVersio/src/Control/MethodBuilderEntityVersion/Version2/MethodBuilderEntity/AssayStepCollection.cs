using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Immobilization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity
{
    /// <summary>
    /// Stored as "AssayStepList". The known type lets an AssayStepImmobilization element in
    /// StepList be read back as its own type.
    /// </summary>
    [DataContract(Name = "AssayStepList")]
    [KnownType(typeof(AssayStepImmobilization))]
    public class AssayStepCollection : IEnumerable<AssayStep>
    {
        /// <summary>
        /// The constructor sets this list, so a collection made in code starts empty. Data read
        /// without it leaves it null, and the indexer, enumeration and Count then throw.
        /// </summary>
        [DataMember]
        public List<AssayStep> StepList { get; set; }

        public AssayStepCollection()
        {
            StepList = new List<AssayStep>();
        }

        /// <summary>
        /// Indexes straight into StepList, so an index outside 0..Count-1 throws.
        /// </summary>
        public AssayStep this[int index]
        {
            get { return StepList[index]; }
            set { StepList[index] = value; }
        }

        public IEnumerator<AssayStep> GetEnumerator()
        {
            return StepList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return StepList.GetEnumerator();
        }

        /// <summary>
        /// Uses the LINQ Count extension, which for a List returns its Count property; a null
        /// StepList throws here.
        /// </summary>
        public int Count => StepList.Count();
    }
}
