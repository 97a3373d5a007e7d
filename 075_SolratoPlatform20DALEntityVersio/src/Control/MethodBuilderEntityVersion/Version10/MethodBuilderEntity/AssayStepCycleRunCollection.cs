using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity
{
   /// <summary>
   /// Represents a collection of CycleInstance objects
   /// </summary>
   [DataContract(Name = "AssayStepCycleRunList")]
   public sealed class AssayStepCycleRunCollection : IEnumerable<CycleInstance>
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="AssayStepCycleRunCollection"/> class.
      /// </summary>
      public AssayStepCycleRunCollection()
      {
         // DataContract deserialization skips this constructor. The list is filled from the file
         // instead, so it can be null when the element is absent.
         CycleInstanceList = new List<CycleInstance>();
      }

      /// <summary>
      /// Gets the list of cycle instances
      /// </summary>
      [DataMember]
      public List<CycleInstance> CycleInstanceList { get; private set; }

      /// <summary>
      /// Both enumerators pass straight through to the list. A null list throws here.
      /// </summary>
      IEnumerator<CycleInstance> IEnumerable<CycleInstance>.GetEnumerator()
      {
         return CycleInstanceList.GetEnumerator();
      }

      IEnumerator IEnumerable.GetEnumerator()
      {
         return CycleInstanceList.GetEnumerator();
      }
   }
}
