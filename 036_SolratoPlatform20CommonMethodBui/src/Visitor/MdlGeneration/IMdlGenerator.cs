namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration
{
	using Solrato.Platform20.Common.MethodBuilderModel.Models;

	/// <summary>
	/// Turns a whole method into script text.
	/// </summary>
	public interface IMdlGenerator
	{
		/// <summary>
		///   Gets all the mdl for the method.
		/// </summary>
		/// <param name="method">The method.</param>
		/// <param name="isPublishedMode">Whether the method is generated in published mode.</param>
		/// <returns>System.String.</returns>
		string GenerateMdl(Method method, bool isPublishedMode);
	}
}
