using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Common.Services
{
	/// <summary>
	/// This interface resembles the IServiceLocator in Microsoft CAL.
	/// Most of the methods are just generic wrappers on the
	/// non-generic methods.
	/// </summary>
	public interface IServiceLocator
	{
		/// <summary>
		/// Gets the single export for T from the composition container.
		/// </summary>
		T GetExportedValue<T>();
		/// <summary>
		/// Returns every export for T, possibly none.
		/// </summary>
		IEnumerable<T> GetExportedValues<T>();
		/// <summary>
		/// Like the overload above, but looked up by contract name instead of by type.
		/// </summary>
		T GetExportedValue<T>(string contractName);
		IEnumerable<T> GetExportedValues<T>(string contractName);
		/// <summary>
		/// Lazy exports let callers read metadata before creating the parts.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
		IEnumerable<System.Lazy<T, TMetadataView>> GetExports<T, TMetadataView>();
	}
}
