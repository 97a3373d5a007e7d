/*
 * Tracks one edit session over a set of items with a small state machine and, on commit,
 * reconciles the callback's original items with its edit clone. The state cycles through None,
 * then Editing, then either Comitting or RollingBack, then None again. BeginEditTransaction must
 * come first: commit or rollback from any other state throws ArgumentException. Commit works out
 * which clone items have no equal original (added) and which originals have no equal clone item
 * (removed), using the callback's AreEqual. It then asks the callback to remove and add those
 * items. The only state held here is _currentEditState; the callback owns every item collection.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.EditTransactionHandling
{
    public class EditTransactionHandler
    {
        /// <summary>
        /// None is the first member and so the default value, which means a new handler starts in
        /// None without any assignment.
        /// </summary>
        private enum EditState
        {
            None,
            Editing,
            Comitting,
            RollingBack
        }

        private EditState _currentEditState;
        private readonly IEditTransactionHandlerCallback _callback;

        public EditTransactionHandler(IEditTransactionHandlerCallback callback)
        {
            _callback = callback;
        }
        
        /// <summary>
        /// Each target state is allowed only from particular states: None from Comitting or
        /// RollingBack, Editing from None, and Comitting or RollingBack from Editing. For example,
        /// calling BeginEditTransaction twice finds Editing instead of None and throws. A rejected
        /// transition throws before the assignment, so the current state is left unchanged.
        /// </summary>
        private void EditStateTranssion(EditState newState)
        {
            switch (newState)
            {
                case EditState.None:
                    if (_currentEditState != EditState.Comitting && _currentEditState != EditState.RollingBack)
                    {
                        throw new ArgumentException(
                            string.Format(
                                CultureInfo.CurrentCulture,
                                "Unallowed state transsion from {0} to {1}.",
                                _currentEditState,
                                newState),
                            nameof(newState));
                    }

                    break;
                case EditState.Editing:
                    if (_currentEditState != EditState.None)
                    {
                        throw new ArgumentException(
                            string.Format(
                                CultureInfo.CurrentCulture,
                                "Unallowed state transsion from {0} to {1}.",
                                _currentEditState,
                                newState),
                            nameof(newState));
                    }

                    break;
                case EditState.Comitting:
                    if (_currentEditState != EditState.Editing)
                    {
                        throw new ArgumentException(
                            string.Format(
                                CultureInfo.CurrentCulture,
                                "Unallowed state transsion from {0} to {1}.",
                                _currentEditState,
                                newState),
                            nameof(newState));
                    }

                    break;
                case EditState.RollingBack:
                    if (_currentEditState != EditState.Editing)
                    {
                        throw new ArgumentException(
                            string.Format(
                                CultureInfo.CurrentCulture,
                                "Unallowed state transsion from {0} to {1}.",
                                _currentEditState,
                                newState),
                            nameof(newState));
                    }

                    break;
                default:
                    // Reached only by a value cast from an integer that matches no EditState
                    // member.
                    throw new ArgumentOutOfRangeException(nameof(newState), newState, null);
            }

            // Reached only after the check for the target state has passed.
            _currentEditState = newState;
        }
        
        public void BeginEditTransaction()
        {
            // The transition runs before the clone is created, so a second Begin throws without
            // calling CreateCloneForEdits again.
            EditStateTranssion(EditState.Editing);
            _callback.CreateCloneForEdits();
        }
        
        public void CommitEditTransaction()
        {
            EditStateTranssion(EditState.Comitting);
            
            // Both differences are built into lists before any callback call, so RemoveItem and
            // AddItem changing the collections cannot change which items are processed.
            var addedEditCloneItems = GetAddedItems();
            var removedOriginalItems = GetRemovedItems();
            // All removals are passed to the callback before any additions.
            foreach (var removedOriginalItem in removedOriginalItems)
            {
                _callback.RemoveItem(removedOriginalItem);
            }

            foreach (var addedEditCloneItem in addedEditCloneItems)
            {
                _callback.AddItem(addedEditCloneItem);
            }

            // Returning to None is what lets a later BeginEditTransaction succeed.
            EditStateTranssion(EditState.None);

        }

        public void RollbackEditTransaction()
        {
            // Rollback is valid only while Editing; the handler itself calls RemoveItem and
            // AddItem only on commit.
            EditStateTranssion(EditState.RollingBack);
            _callback.ClearCloneForEdits();
            EditStateTranssion(EditState.None);
        }

        /// <summary>
        /// Both differences are recomputed on every read, whatever the current state, at a cost of
        /// up to originals × clone calls to AreEqual each.
        /// </summary>
        public bool HasEdits => GetAddedItems().Any() || GetRemovedItems().Any();
        public bool IsEditing => _currentEditState == EditState.Editing;
        public bool IsCommitting => _currentEditState == EditState.Comitting;
        
        /// <summary>
        /// Example: originals {A, B} and clone {B, C}, with AreEqual matching B to B, give added
        /// {C}; GetRemovedItems gives {A}. If the clone holds two unmatched items that are equal to
        /// each other, both are returned.
        /// </summary>
        private IEnumerable<object> GetAddedItems()
        {
            var addedEditCloneItems = new List<object>();
            foreach (var editCloneItem in _callback.EditCloneItems)
            {
                if (_callback.OriginalItems.Any(o => _callback.AreEqual(o, editCloneItem)))
                {
                    continue;
                }

                addedEditCloneItems.Add(editCloneItem);
            }

            return addedEditCloneItems;
        }

        private IEnumerable<object> GetRemovedItems()
        {
            var removedOriginalItems = new List<object>();
            foreach (var originalItem in _callback.OriginalItems)
            {
                // AreEqual gets (original, clone) in the same argument order as in GetAddedItems.
                if (_callback.EditCloneItems.Any(e => _callback.AreEqual(originalItem, e)))
                {
                    continue;
                }

                removedOriginalItems.Add(originalItem);
            }

            return removedOriginalItems;
        }
    }
}
