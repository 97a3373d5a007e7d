namespace Solrato.Platform20.Common.Validation
{
	/// <summary>
	/// Has the same shape as double.TryParse and int.TryParse: it returns whether parsing succeeded
	/// and puts the parsed value in result.
	/// </summary>
	public delegate bool TryParseFunction<TValue>(string str, out TValue result);
}
