/*
 * Event data holding an old and a new name, both fixed in the constructor.
 */
using System;

namespace Solrato.InstrumentTerminal
{
	internal class RenamedEventArgs : EventArgs
	{
		public readonly string OldName;
		public readonly string NewName;

		public RenamedEventArgs(string oldName, string newName)
		{
			OldName = oldName;
			NewName = newName;
		}
	}
}
