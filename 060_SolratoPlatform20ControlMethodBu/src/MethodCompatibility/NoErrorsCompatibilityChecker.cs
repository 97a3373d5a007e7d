using System.Collections.Generic;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Control.MethodBuilderModel.Interfaces;

namespace Solrato.Platform20.Control.MethodBuilderModel.MethodCompatibility
{
	/// <summary>
	/// This compatibility checker is used to tell that a method is compatible regardless of the settings.
	/// Used to do common things regardless of the base instrument capabilities.
	/// </summary>
	public sealed class NoErrorsCompatibilityChecker : ICompatibilityChecker
	{
		/// <summary>
		/// Always empty, so an instrument that uses this checker accepts any method.
		/// </summary>
		public IList<string> GetCompatibilityError(Method method)
		{
			return new List<string>();
		}
	}
}
