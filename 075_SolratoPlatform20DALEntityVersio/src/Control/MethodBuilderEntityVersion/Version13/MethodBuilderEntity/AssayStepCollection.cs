using System.Linq;
using System.Runtime.Serialization;
using System.Collections;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version13.MethodBuilderEntity
{
  /// <summary>
  /// Class AssayStepCollection.
  /// </summary>
  [DataContract(Name = "AssayStepList")]
  public class AssayStepCollection : IEnumerable<AssayStep>
  {
    /// <summary>
    /// Gets or sets the assay step list.
    /// </summary>
    /// <value>The assay step list.</value>
    [DataMember]
    public List<AssayStep> StepList { get; set; }

    public AssayStepCollection()
    {
      StepList = new List<AssayStep>();
    }

    /// <summary>
    /// Gets or sets the <see cref="AssayStep"/> at the specified index.
    /// </summary>
    public AssayStep this[int index]
    {
      // Throws if StepList is null, which happens when the serialized data carried no list; index
      // must be within 0 and Count minus one.
      get
      {
        return StepList[index];
      }
      // Replaces an existing slot only; it cannot append, so an index equal to Count throws.
      set
      {
        StepList[index] = value;
      }
    }

    /// <summary>
    /// Returns an enumerator that iterates through the collection.
    /// </summary>
    /// <returns>
    /// A <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the collection.
    /// </returns>
    public IEnumerator<AssayStep> GetEnumerator()
    {
      // Enumerates the underlying list directly, so changing StepList during a foreach invalidates
      // the enumerator.
      return StepList.GetEnumerator();
    }

    /// <summary>
    /// Returns an enumerator that iterates through a collection.
    /// </summary>
    /// <returns>
    /// An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
    /// </returns>
    IEnumerator IEnumerable.GetEnumerator()
    {
      // Non-generic path shares the same list enumerator, so both forms see the same order.
      return StepList.GetEnumerator();
    }

    /// <summary>
    /// Gets the count.
    /// </summary>
    /// <value>The count.</value>
    public int Count
    {
      // Uses LINQ Count(), which returns the List's own count here; a null StepList throws.
      get { return StepList.Count(); }
    }
  }
}
