namespace Solrato.Platform20.Control.ToolDriver.Models
{
/// <summary>
/// Text page for Information.
/// </summary>
public class TextPage : PageBase
{
	/// <summary>
	/// Information page only; it keeps the base Verify, which always passes.
	/// </summary>
	public TextPage() => ToolPageType = "TEXT";
}
}
