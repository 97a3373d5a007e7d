namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table
{
    public enum TableSelectionMode
    {
        /// <summary>
        /// Zero value, so the default selection mode.
        /// </summary>
        NormalMultiSelect,

        /// <summary>
        /// Shift multi-selecs current visible row range. Other selection types will toggle active selection state of target row(s).
        /// </summary>
        SelectionAsToggle
    }
}
