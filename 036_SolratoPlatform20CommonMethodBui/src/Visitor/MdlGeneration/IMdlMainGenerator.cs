namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration
{
	using Solrato.Platform20.Common.MethodBuilderModel.Models;

	/// <summary>
	/// Produces the script header and the text that wraps each cycle.
	/// </summary>
	public interface IMdlMainGenerator
	{
		/// <summary>
		/// Output can differ with isPublishedMode, as in IMdlGenerator.
		/// </summary>
		string MainHeader(Method method, bool isPublishedMode);

		/// <summary>
		///   Generates the preamble.
		/// </summary>
		string CyclePreamble(CycleGenerationParameters parameters);

		/// <summary>
		///   Generates the postamble.
		/// </summary>
		/// <returns>command sequence final postamble mdl</returns>
		string CyclePostamble(CycleGenerationParameters parameters);
	}
}
