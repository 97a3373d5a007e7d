using System;

namespace Solrato.Platform20.Common.Help
{
	/// <summary>
	/// Opens help for the current screen.
	/// </summary>
	public interface IHelpManager
	{
		Uri HelpFile { get; }
		void ShowHelp();
		/// <summary>
		/// Sets which topic ShowHelp opens, such as an EvaluationHelp constant.
		/// </summary>
		void CurrentContext(string context);
	}
}
