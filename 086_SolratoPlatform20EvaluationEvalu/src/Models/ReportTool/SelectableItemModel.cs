using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.ReportTool
{
    /// <summary>
    /// An object that may or may not be selected for the report setup tool.
    /// </summary>
    public class SelectableItemModel : ISelectableItem
    {
        /// <summary>
        /// Selection state lives on the wrapped entity, so changes here write straight through to
        /// the DAL object and are seen by anyone else holding it.
        /// </summary>
        private readonly SelectableItemEntity _item;

        /// <summary>
        /// Create selectable item from DAL entity.
        /// </summary>
        /// <param name="item">The source entity to wrap.</param>
        public SelectableItemModel(SelectableItemEntity item)
        {
            _item = item;
        }

        /// <summary>
        /// Get the selected state of this item.
        /// </summary>
        public bool Selected
        {
            get => _item.Selected;
            set => _item.Selected = value;
        }

        /// <inheritdoc />
        public SelectionState CurrentSelectionState()
        {
            // A single item has no partial state: it reports only None or All, never Some.
            if (Selected == false)
            {
                return SelectionState.None;
            }

            return SelectionState.All;
        }

        /// <inheritdoc />
        public void SelectAll()
        {
            Selected = true;
        }

        /// <inheritdoc />
        public void DeselectAll()
        {
            Selected = false;
        }
    }
}
