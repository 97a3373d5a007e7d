/*
 * Four condition kinds with fixed values from zero to three.
 */
namespace Solrato.Platform20.Control.MethodBuilderPresentation.Properties
{
	public enum AssertionConditionType
	{
		IS_TRUE = 0,
		IS_FALSE = 1,
		IS_NULL = 2,
		IS_NOT_NULL = 3,
	}
}
