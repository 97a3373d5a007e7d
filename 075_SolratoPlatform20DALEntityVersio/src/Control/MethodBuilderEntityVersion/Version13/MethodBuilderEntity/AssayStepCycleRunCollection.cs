using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version13.MethodBuilderEntity
{
  /// <summary>
  /// Represents a collection of cycle runs within an assay step.
  /// </summary>
  /// <remarks>
  /// This was introduced to avoid an increase in size of the DataEntityCollections.
  /// </remarks>
  [DataContract(Name = "AssayStepCycleRunList")]
  public sealed class AssayStepCycleRunCollection : IEnumerable<CycleInstance>
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="AssayStepCycleRunCollection" /> class.
    /// </summary>
    public AssayStepCycleRunCollection()
    {
      // The list is created here for normal construction; DataContract deserialization skips
      // constructors, so a loaded instance depends on the stored list being present.
      CycleInstanceList = new List<CycleInstance>();
    }

    /// <summary>
    /// Gets the list of cycle runs in a list.
    /// </summary>
    /// <value>A list of all contained cycle instances.</value>
    [DataMember]
    public List<CycleInstance> CycleInstanceList { get; private set; }

    #region Members of IEnumerable<CycleInstance>

    /// <summary>
    /// Returns an enumerator that iterates through the collection.
    /// </summary>
    /// <returns>
    /// A <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the collection.
    /// </returns>
    IEnumerator<CycleInstance> IEnumerable<CycleInstance>.GetEnumerator()
    {
      // Explicit interface implementation, so callers must go through IEnumerable<CycleInstance>,
      // for example with foreach, to enumerate.
      return CycleInstanceList.GetEnumerator();
    }

    #endregion

    #region Members of IEnumerable

    /// <summary>
    /// Returns an enumerator that iterates through a collection.
    /// </summary>
    /// <returns>
    /// An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
    /// </returns>
    IEnumerator IEnumerable.GetEnumerator()
    {
      // Non-generic enumeration over the same list, in the same order as the generic one.
      return CycleInstanceList.GetEnumerator();
    }

    #endregion
  }
}
