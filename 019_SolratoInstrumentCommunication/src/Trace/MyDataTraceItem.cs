/*
 * Overloads for writing trace lines, with or without a numeric id, given either as text or as a
 * format string with arguments. Each overload returns before formatting when IsEnabled is false.
 * Lines without an id use 0, formatting uses the invariant culture, and every overload ends in the
 * base CommitWriteLine.
 */
using System.Globalization;

namespace Solrato.InstrumentCommunication.Trace
{
	internal class MyDataTraceItem : MyTraceItem
	{
		public MyDataTraceItem( string name )
			: base( name )
		{
		}

		public void WriteLine( string format, params object[] arguments )
		{
			if ( !IsEnabled )
				return;

			CommitWriteLine( 0, string.Format( CultureInfo.InvariantCulture, format, arguments ) );
		}

		public void WriteLine( string data )
		{
			if ( !IsEnabled )
				return;

			CommitWriteLine( 0, data );
		}

		public void WriteLine( int id, string format, params object[] arguments )
		{
			if ( !IsEnabled )
				return;

			CommitWriteLine( id, string.Format( CultureInfo.InvariantCulture, format, arguments ) );
		}

		public void WriteLine( int id, string data )
		{
			if ( !IsEnabled )
				return;

			CommitWriteLine( id, data );
		}

		/// <summary>
		/// Behaves exactly like the WriteLine overloads that take an id.
		/// </summary>
		public void WriteExitData( int id, string format, params object[] arguments )
		{
			if ( !IsEnabled )
				return;

			CommitWriteLine( id, string.Format( CultureInfo.InvariantCulture, format, arguments ) );
		}

		public void WriteExitData( int id, string data )
		{
			if ( !IsEnabled )
				return;

			CommitWriteLine( id, data );
		}
	}
}
