/*
 * Variable value kind: Text is 0 and the default, Numeric is 1.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands
{
	public enum VariableValueType
	{
		Text,
		Numeric
	}
}
