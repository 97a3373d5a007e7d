namespace Solrato.Platform20.Control.MethodBuilderPresentation
{
	/// <summary>
	/// Dummy to load a resource dictionary in Resharper to make styles visible even without starting the
	/// Platform shell app.
	/// </summary>
	/// <remarks>
	/// This has to be a class with a default constructor, otherwise Resharper fails to extract the fake
	/// Application object.
	/// </remarks>
	public partial class FakeAppForResharperResources : System.Windows.Application
	{
	}
}
