using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Immobilization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity
{
    /// <summary>
    /// Represents a collection of assay steps
    /// </summary>
    [DataContract(Name = "AssayStepList")]
    [KnownType(typeof(AssayStepImmobilization))]
    public class AssayStepCollection : IEnumerable<AssayStep>
   {
      /// <summary>
      /// Gets a list of all assay steps
      /// </summary>
      [DataMember]
      public List<AssayStep> StepList { get; set; }

      public AssayStepCollection()
      {
         StepList = new List<AssayStep>();
      }

      /// <summary>
      /// Gets an indexed assay step by index
      /// </summary>
      /// <param name="index">The index</param>
      /// <returns>Assay step</returns>
      public AssayStep this[int index]
      {
         // The indexer passes straight through to StepList. An index out of range throws
         // ArgumentOutOfRangeException, and a null list throws NullReferenceException.
         get { return StepList[index]; }
         set { StepList[index] = value; }
      }

      #region Implementation of IEnumerable

      /// <summary>
      /// Gets an enumerator for the assay steps
      /// </summary>
      /// <returns>Enumerator</returns>
      public IEnumerator<AssayStep> GetEnumerator()
      {
         return StepList.GetEnumerator();
      }

      IEnumerator IEnumerable.GetEnumerator()
      {
         return StepList.GetEnumerator();
      }

      #endregion

      /// <summary>
      /// Gets the number of defined assay steps
      /// </summary>
      public int Count
      {
         // Uses the LINQ Count extension. For a List this gives the same result as the Count
         // property, and it throws ArgumentNullException when StepList is null.
         get { return StepList.Count(); }
      }
   }
}
