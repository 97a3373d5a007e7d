/*
 * Builds a replay block name from a base name and an instance number, along with a mangled form
 * used for lookups.
 */
using System.Globalization;

namespace Solrato.Platform20.Control.MethodRun.DynamicCommands
{
	/// <summary>
	/// Data class for an Added/Replay command block name
	/// </summary>
	internal class ReplayBlockName
	{
		public string FullName { get; }

		public string UniqueName { get; }

		public string Suffix { get; }
		public ReplayBlockName(string name, uint instanceId)
		{
			// 0 and 1 give no suffix; instance 3 of "X" gives FullName "X #3".
			if (instanceId <= 1)
			{
				instanceId = 1;
			}
			if (instanceId > 1)
			{
				Suffix = " #" + instanceId.ToString(NumberFormatInfo.InvariantInfo);
			}
			else
			{
				Suffix = "";
			}


			FullName = name + Suffix;
			UniqueName = ReplayBlockNameGenerator.MangleName(FullName);
		}
	}
}
