/*
 * Holds one client-owned object in a mutable Data property and gives each instance a distinct id
 * from a shared static counter; curve event args expose that id as TriggerId.
 */
using System.Text;
using System.Threading;

namespace Solrato.Platform20.Control.MethodRun.EventArgs
{
    public class ClientDataSlot
	{
		private static int _debugIdSource;

		private int _debugId;

		public object Data
		{
			get;
			set;
		}

		internal int SlotId => _debugId;

		public ClientDataSlot()
		{
			// Interlocked.Increment keeps ids distinct across threads; the first slot created gets
			// 1.
			_debugId = Interlocked.Increment(ref _debugIdSource);
		}

		[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
		public override string ToString()
		{
			StringBuilder stringBuilder = new StringBuilder("SlotId: ");
			stringBuilder.Append(_debugId);
			stringBuilder.Append("> ");
			if (Data == null)
			{
				stringBuilder.Append("null");
			}
			else
			{
				stringBuilder.Append(Data.ToString());
			}
			return stringBuilder.ToString();
		}
	}
}
