/*
 * RuntimeException subtype that only forwards a message to its base.
 */
namespace Solrato.Platform20.Control.MethodRun.Exceptions
{
	public class CycleEventArgumentException : RuntimeException{public CycleEventArgumentException(string message):base(message){}}
}
