/*
 * Names the null that makes NullableValidation<TValue> accept null values.
 */
namespace Solrato.Platform20.Common.Validation
{
	public static class NullableValidation
	{
		public const string NoErrorWhenNull = null;
	}
}
