namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.VariableEdit
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
    using System.Linq;

    /// <summary>
    /// A read-only live view over the edited variable list, so Count and enumeration follow later
    /// edits without rebuilding.
    /// </summary>
    internal class EditedUserDefinedVariableCollection : ICollection<IUserDefinedVariable>
    {
        private readonly InjectionEdits _injectionEdits;
        /// <summary>
        /// Caches one wrapper per data item, so repeated enumeration returns the same objects and
        /// Contains can match by reference equality.
        /// </summary>
        private readonly Dictionary<EditedUserDefinedVariableData, IUserDefinedVariable> _map = new Dictionary<EditedUserDefinedVariableData, IUserDefinedVariable>();

        /// <summary>
        /// Creates a new instance of the <see cref="EditedUserDefinedVariableCollection"/> class.
        /// </summary>
        /// <param name="injectionEdits">The injection edits.</param>
        public EditedUserDefinedVariableCollection(InjectionEdits injectionEdits)
        {
            _injectionEdits = injectionEdits;
        }

        /// <summary>
        /// Returns the number of elements contained in the <see cref="EditedUserDefinedVariableCollection"/>.
        /// </summary>
        /// <value>The count.</value>
        public int Count => _injectionEdits.EditedUserDefinedVariableDataList.Count;

        /// <summary>
        /// Returns a value indicating whether the <see cref="EditedUserDefinedVariableCollection"/>
        /// is read-only. This collection is read-only.
        /// </summary>
        /// <value>true</value>
        public bool IsReadOnly => true;

        /// <summary>
        /// Returns an enumerator that can be used to iterate through the <see cref="EditedUserDefinedVariableCollection"/>.
        /// </summary>
        /// <returns>An <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through
        /// the collection.</returns>
        public IEnumerator<IUserDefinedVariable> GetEnumerator()
        {
            return GetEnumerable().GetEnumerator();
        }

        private IEnumerable<IUserDefinedVariable> GetEnumerable()
        {
            // Lazy, so each enumeration reads the current edit list.
            return _injectionEdits.EditedUserDefinedVariableDataList.Select(FromMap);
        }

        private IUserDefinedVariable FromMap(EditedUserDefinedVariableData data)
        {
            // Reuses the wrapper made earlier for this data item instead of making a new one.
            if (_map.TryGetValue(data, out var original))
            {
                return original;
            }

            var editedUserDefinedVariable = new EditedUserDefinedVariable(data);
            _map[data] = editedUserDefinedVariable;
            return editedUserDefinedVariable;
        }

        /// <summary>
        /// Returns an enumerator that can be used to iterate through the <see cref="EditedUserDefinedVariableCollection"/>.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator"/> that can be used to iterate through
        /// the collection.
        /// </returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Determines whether the collection contains an element.
        /// </summary>
        /// <param name="item">The object to locate in the collection.</param>
        /// <returns>
        /// true if the collection contains the specified value; otherwise, false.
        /// </returns>
        public bool Contains(IUserDefinedVariable item)
        {
            // Uses default equality on the wrappers; this matches only items that this collection
            // returned.
            return GetEnumerable().Contains(item);
        }

        /// <summary>
        /// Copies the elements to an <see cref="T:System.Array"/>, starting at the specified index.
        /// </summary>
        /// <param name="array">The one-dimensional <see cref="T:System.Array"/> that is
        /// the destination of the elements.
        /// The <see cref="T:System.Array"/> must have zero-based indexing.</param>
        /// <param name="arrayIndex">The zero-based index in <paramref name="array"/>
        /// at which copying begins.</param>
        public void CopyTo(IUserDefinedVariable[] array, int arrayIndex)
        {
            // Stops at the end of the array instead of throwing, so an array that is too small
            // gets only the elements that fit.
            var index = arrayIndex;
            foreach (var element in GetEnumerable())
            {
                array[index++] = element;
                if (index >= array.Length)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// This operation is not supported.
        /// </summary>
        /// <param name="item"></param>
        public void Add(IUserDefinedVariable item)
        {
            // The collection is read-only, so Add, Clear and Remove always throw
            // NotSupportedException.
            throw new NotSupportedException();
        }

        /// <summary>
        /// This operation is not supported.
        /// </summary>
        public void Clear()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// This operation is not supported.
        /// </summary>
        /// <param name="item">The object to remove from the collection.</param>
        /// <returns>
        /// true if item was successfully removed from the collection; otherwise, false.
        /// This method also returns false if item is not found in the collection.
        /// </returns>
        public bool Remove(IUserDefinedVariable item)
        {
            throw new NotSupportedException();
        }
    }
}
