using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Solrato.Platform20.Control.MethodRun.DynamicCommands
{
	/// <summary>
	/// Keep track of block names (with same name counter) used when we are inside a callback calling MDL and adding new
	/// MDL commands to be executed. The Replay blocks are using an unique name that is mangled from the command line used.
	/// </summary>
	internal class ReplayBlockNameGenerator
	{
		private readonly Dictionary<string, InstanceCounter> _loadedReplayBlockCalls = new Dictionary<string, InstanceCounter>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// Mangle name with no space allowed
		/// </summary>
		public static string MangleName(string fullName)
		{
			// Whitespace is trimmed and each run of whitespace becomes one underscore, e.g. " A  b
			// c" gives "A_b_c".
			return Regex.Replace(fullName.Trim(), @"\s+", "_");
		}


		public ReplayBlockName RegisterNewUniqueName(string fullName)
		{
			var mangledName = MangleName(fullName);
			if (_loadedReplayBlockCalls.TryGetValue(mangledName, out var instanceCounter))
			{
				instanceCounter.InstanceCount++;
				var newName = new ReplayBlockName(fullName, instanceCounter.InstanceCount);
				// The counter is shared under the suffixed name too. Registering "X #2" later
				// therefore continues the same count instead of starting a new one.
				_loadedReplayBlockCalls[newName.UniqueName] = instanceCounter;
				return newName;
			}

			_loadedReplayBlockCalls[mangledName] = new InstanceCounter();
			return new ReplayBlockName(fullName, 1);
		}

		private class InstanceCounter
		{
			public uint InstanceCount { get; set; } = 1;
		}
	}
}
