/*
 * Delegate type for a callback that receives the chosen PageViewModel.
 */
namespace Solrato.Platform20.Common.Resources.Components.Pagination;

public delegate void PageSelected(PageViewModel page);
