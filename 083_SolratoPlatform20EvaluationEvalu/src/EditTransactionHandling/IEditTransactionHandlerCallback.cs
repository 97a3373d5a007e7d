using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.EditTransactionHandling
{
	/// <summary>
	/// The callback from EditTransactionHandler.
	/// </summary>
	public interface IEditTransactionHandlerCallback
	{
		/// <summary>
		/// Callback in cancel of a transaction.
		/// </summary>
		void CreateCloneForEdits();

		/// <summary>
		/// Callback in commit of a transaction.
		/// </summary>
		void ClearCloneForEdits();

		/// <summary>
		/// Original items. 
		/// </summary>
		IEnumerable<object> OriginalItems { get; }

		/// <summary>
		/// Edit clone items. 
		/// </summary>
		IEnumerable<object> EditCloneItems { get; }

		/// <summary>
		/// Check isf the two objects (original object and edit clone) are equal, possibly key dependent.
		/// Use for example a Key.
		/// </summary>
		/// <param name="originalItem"></param>
		/// <param name="editCloneItem"></param>
		/// <returns></returns>
		bool AreEqual(object originalItem, object editCloneItem);

		/// <summary>
		/// Removes an item from all occurances.
		/// </summary>
		/// <param name="itemToRemove"></param> 
		void RemoveItem(object itemToRemove);

		/// <summary>
		/// Restores an item to original occurances.
		/// </summary>
		/// <param name="itemToAdd"></param>
		void AddItem(object itemToAdd);
	}
}
