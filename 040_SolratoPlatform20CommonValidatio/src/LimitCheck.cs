/*
 * Names which comparison Validators.Limit asks its validator to apply against the limit value.
 */
namespace Solrato.Platform20.Common.Validation
{
	public enum LimitCheck
	{
		GreaterThanOrEqualTo,
		LessThanOrEqualTo,
		Equal,
		OrMoreExclusive
	}
}
