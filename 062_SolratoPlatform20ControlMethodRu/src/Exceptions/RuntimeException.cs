/*
 * Exception base that only passes its message to Exception.
 */
using System;

namespace Solrato.Platform20.Control.MethodRun.Exceptions
{
	public class RuntimeException : Exception
	{
		public RuntimeException(string message)
			: base(message)
		{
		}
	}
}
