/*
 * Reports an error when the instrument is configured without inject-and-elute support but the
 * method contains such a command anywhere in its commands.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Control.MethodBuilderModel.Interfaces;

namespace Solrato.Platform20.Control.MethodBuilderModel.MethodCompatibility
{
	public class CommandTypeCompatibilityChecker : ICompatibilityChecker
	{
		private readonly bool _isInjectAndEluteCommandSupported;

		public CommandTypeCompatibilityChecker(bool isInjectAndEluteCommandSupported)
		{
			_isInjectAndEluteCommandSupported = isInjectAndEluteCommandSupported;
		}

		public IList<string> GetCompatibilityError(Method method)
		{
			// When the flag is true the method is not inspected and an empty list comes back. A
			// single error is returned however many such commands occur.
			if (!_isInjectAndEluteCommandSupported)
			{
				if (method.AllCommands()
					.Any(y => y.CommandType == CommandType.InjectAndElute))
				{
					return new List<string> { "Inject and elute command" };
				}
			}

			return new List<string>();
		}
	}
}
