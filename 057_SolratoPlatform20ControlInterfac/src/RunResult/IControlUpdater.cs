namespace Solrato.Platform20.Control.Interfaces.RunResult
{
	/// <summary>
	/// An interface that allows to pass updated data to a client.
	/// It is up to the client to decide to take the update.
	/// </summary>
	/// <typeparam name="TUpdateData">The type of the updated data</typeparam>
	public interface IControlUpdater<in TUpdateData>
	{
		/// <summary>
		/// Implementations may ignore the passed data, so a call does not guarantee the control
		/// shows it.
		/// </summary>
		void UpdateControls(TUpdateData data);
	}
}
