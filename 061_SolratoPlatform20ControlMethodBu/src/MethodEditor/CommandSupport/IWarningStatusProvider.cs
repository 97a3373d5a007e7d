/*
 * Exposes one read-only flag that tells whether warnings exist.
 */
namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandSupport
{
	public interface IWarningStatusProvider
	{
		bool HasWarnings { get; }
	}
}
