using System.IO;


namespace Solrato.Platform20.Text.RTFReportGenerator
{
	/// <summary>
	/// Defines a named protocol whose commands are run when it is called.
	/// </summary>
	internal class SubProtocolCommand : CommandBlock
	{
		/// <summary>
		/// Constructs the protocol command.
		/// </summary>
		/// <param name="stream">Stream to read commands from.</param>
		/// <param name="commandDefinitionLine">Command line defining the protocol.</param>
		/// <param name="lineNumber">Current line number in the command set.</param>
		/// <param name="parentBlock">Parent command block.</param>
		/// <param name="protocolName">Name of protocol</param>
		public SubProtocolCommand(
			TextReader stream,
			string commandDefinitionLine,
			ref int lineNumber,
			CommandBlock parentBlock, string protocolName)
			: base(commandDefinitionLine, ref lineNumber, parentBlock)
		{
			// Protocols may only be defined at the root level
			if (parentBlock.GetRootCommandBlock() != parentBlock)
			{
				// Only root-level definitions are allowed, so a protocol is never nested in a loop
				// or condition.
				_errorDescription = "New Protocols cannot be defined inside loops or conditional statements";
				return;
			}

			// Duplicate names are rejected and the first definition is kept.
			if (parentBlock.Protocols.ContainsKey(protocolName))
			{
				_errorDescription = "A protocol with this name has alreay been defined";
				return;
			}

			// Add the protocol to the collection of protocols
			parentBlock.Protocols.Add(protocolName, this);

			// Protocol definations occurs in line with other commands. 
			// But they are skipped for execution until they are called
			parentBlock.CommandSequence.Add(this);

			// Read sub commands
			ParseCommandBlock(stream, ref lineNumber,BlockTerminationType.NewSection);
		}
	}
}
