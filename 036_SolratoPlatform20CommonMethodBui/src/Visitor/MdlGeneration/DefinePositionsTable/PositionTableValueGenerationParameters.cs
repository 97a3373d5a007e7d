using Solrato.Platform20.Common.MethodBuilderModel.Models;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration.DefinePositionsTable
{
	/// <summary>
	/// Parameters for generation of a command position table.
	/// </summary>
	/// <typeparam name="TCommand">Command type.</typeparam>
	public class PositionTableGenerationParameters<TCommand>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PositionTableGenerationParameters{TCommand}" /> class.
		/// </summary>
		/// <param name="command">Command to generate for.</param>
		/// <param name="cycleData">Cycle data.</param>
		/// <param name="usedBuffer">Buffer to use if no solution name.</param>
		/// <param name="control">Controls settings.</param>
		/// <param name="isGxPLocked">if set to <c>true</c> [is GxP locked].</param>
		public PositionTableGenerationParameters(TCommand command, CommandCycleData cycleData, string usedBuffer, ControlSamples control, bool isGxPLocked)
		{
			// Values are stored as given without null checks. The generators depend on CycleData,
			// Control and Command being set when their columns are present.
			Command = command;
			CycleData = cycleData;
			// This is the solution name shown for channels that are not used.
			UsedBuffer = usedBuffer;
			Control = control;
			// When this is true, every standard column except MixFraction ends up locked,
			// regardless of the command's variable flags.
			IsGxPLocked = isGxPLocked;
		}

		/// <summary>
		/// Gets the command.
		/// </summary>
		public TCommand Command { get; }

		/// <summary>
		/// Gets the cycle data.
		/// </summary>
		public CommandCycleData CycleData { get; }

		/// <summary>
		/// Gets the used buffer.
		/// </summary>
		public string UsedBuffer { get; }

		/// <summary>
		/// Gets the control.
		/// </summary>
		public ControlSamples Control { get; }

		/// <summary>
		/// Gets a value indicating whether this instance is GXP locked.
		/// </summary>
		public bool IsGxPLocked { get; }
	}

	/// <summary>
	/// Parameters for generation of a value at a command position table.
	/// </summary>
	/// <typeparam name="TCommand">Command type.</typeparam>
	public class PositionTableValueGenerationParameters<TCommand>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PositionTableValueGenerationParameters{TCommand}" /> class.
		/// </summary>
		/// <param name="command">Command to generate for.</param>
		/// <param name="cycleData">Cycle data.</param>
		/// <param name="usedBuffer">Buffer to use if no solution name.</param>
		/// <param name="control">Controls settings.</param>
		/// <param name="isGxPLocked">if set to <c>true</c> [is GxP locked].</param>
		/// <param name="row">Position rows.</param>
		/// <param name="channel">Channel.</param>
		public PositionTableValueGenerationParameters(TCommand command, CommandCycleData cycleData, string usedBuffer, ControlSamples control, bool isGxPLocked, ICommandPositionRow row, ICommandChannelCycleData channel)
		{
			Command = command;
			CycleData = cycleData;
			UsedBuffer = usedBuffer;
			Control = control;
			IsGxPLocked = isGxPLocked;
			// Row is used by ControlType to classify the control together with the channel.
			Row = row;
			// Channel supplies the solution, position, usage and custom values for this cell, and
			// its number links it to the matching channels in the Mix and MixPreparation rows.
			Channel = channel;
		}

		/// <summary>
		/// Gets the command.
		/// </summary>
		public TCommand Command { get; }

		/// <summary>
		/// Gets the cycle data.
		/// </summary>
		public CommandCycleData CycleData { get; }

		/// <summary>
		/// Gets the used buffer.
		/// </summary>
		public string UsedBuffer { get; }

		/// <summary>
		/// Gets the control.
		/// </summary>
		public ControlSamples Control { get; }

		/// <summary>
		/// Gets a value indicating whether this instance is GXP locked.
		/// </summary>
		public bool IsGxPLocked { get; }

		/// <summary>
		/// Gets the row.
		/// </summary>
		/// <value>
		/// The row.
		/// </value>
		public ICommandPositionRow Row { get; }

		/// <summary>
		/// Gets the channel.
		/// </summary>
		public ICommandChannelCycleData Channel { get; }
	}
}
