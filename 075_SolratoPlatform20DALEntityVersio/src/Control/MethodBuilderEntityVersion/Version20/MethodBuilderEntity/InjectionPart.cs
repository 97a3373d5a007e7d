/*
 * Five injection parts, A to E, numbered 0 to 4 in order.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity
{
	public enum InjectionPart
	{
		A,
		B,
		C,
		D,
		E
	}
}
