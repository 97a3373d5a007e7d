/*
 * A data trace that can also report errors. ErrorWriteLine writes the same message to the error
 * trace under its TraceId and to this trace under the id's integer value.
 */
using Solrato.InstrumentCommunication.Internal;

namespace Solrato.InstrumentCommunication.Trace
{
	internal class MyDataAndErrorTraceItem : MyDataTraceItem
	{
		private readonly MyErrorTraceItem _errorTrace;

		public MyDataAndErrorTraceItem( string name, MyErrorTraceItem errorTrace )
			: base( name )
		{
			_errorTrace = errorTrace;
		}

		public void ErrorWriteLine( TraceId id, string format, params object[] arguments )
		{
			_errorTrace.WriteLine( id, format, arguments );
			WriteLine( (int)id, format, arguments );
		}
	}
}
