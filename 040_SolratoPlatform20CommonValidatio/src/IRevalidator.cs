namespace Solrato.Platform20.Common.Validation
{
	/// <summary>
	/// Defines methods for interacting with objects that can perform validation
	/// but are not inherently validators themselves.
	/// </summary>
	public interface IRevalidator
	{
		/// <summary>
		/// Should ask the client to perform revalidation - as if implementing <see cref='System.ComponentModel.IDataErrorInfo'/>.
		/// </summary>
		void Revalidate();
	}
}
