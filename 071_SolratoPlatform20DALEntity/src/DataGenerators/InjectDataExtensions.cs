using System;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Entity.DataGenerators
{
	/// <summary>
	/// Inject data extensions.
	/// </summary>
	public static class InjectDataExtensions
	{
		/// <summary>
		/// Contact time in seconds.
		/// </summary>
		/// <param name="injectData">Inject data.</param>
		/// <returns>Contact time in seconds. 0 if not having stop time.</returns>
		public static double ContactTime(this InjectData injectData)
		{
			if (injectData == null) throw new ArgumentNullException("injectData");
			// Contact time is rounded to one decimal place; with no stop time it is 0 rather than
			// an error.
			return injectData.StopTime == null ? 0 : Math.Round((double)(injectData.StopTime - injectData.StartTime), 1);
		}
	}
}
