using System.Collections.Generic;

namespace Solrato.Platform20.Control.ToolDriver.Models
{
/// <summary>
/// mapping between Tool States and the Pages. Pages within the state will be shown in a Notebook. that is one tab per Page.
/// </summary>
/// <remarks>
/// state1 => page1 page2 page3
/// state2 => page4 page 5
/// etc
/// </remarks>
public class PageTableDictionary : Dictionary<string, List<PageBase>>
{
	/// <summary>
	/// Keys are state names and values are the pages shown as tabs for that state, in list order.
	/// </summary>
	public PageTableDictionary()
	{
	}
}
}
