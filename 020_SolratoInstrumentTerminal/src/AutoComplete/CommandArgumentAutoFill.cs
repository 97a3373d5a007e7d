/*
 * Passes alternative lookup for a command's arguments to one IAutoFillArgument per position,
 * chosen by the context's CurrentIndex.
 */
using System.Collections.Generic;

namespace Solrato.InstrumentTerminal.AutoComplete
{
    class CommandArgumentAutoFill: IAutoFillArgument
    {
        private readonly bool _repeatArgument;
        private IAutoFillArgument[] _arguments;

        public CommandArgumentAutoFill(IAutoFillArgument argument, bool repeatArgument)
        {
            _repeatArgument = repeatArgument;
            _arguments = new []{argument};
        }

        public CommandArgumentAutoFill(IAutoFillArgument[] arguments, bool repeatArgument)
        {
            _repeatArgument = repeatArgument;
            _arguments = arguments;
        }

        public IEnumerable<string> GetAlternatives(AutoFillContext context, string requiredPrefix, AutoFillCache runCache)
        {
            // With no configured arguments, the current text is the only alternative.
            if (_arguments.Length == 0)
            {
                return new[]{ context.CurrentItem};
            }
            // An option being typed gets only itself and '-?', whatever its position.
            if (context.IsOption)
            {
                return new[] {context.CurrentItem, "-?"};
            }

            // Past the last configured position, repeatArgument reuses the last argument, e.g.
            // with two arguments index 3 goes to the second; without it the current text is
            // returned.
            if (context.CurrentIndex >= _arguments.Length)
            {
                if (_repeatArgument)
                {
                    return _arguments[_arguments.Length - 1].GetAlternatives(context, requiredPrefix, runCache);
                }
                return new[] { context.CurrentItem };
            }
            return _arguments[context.CurrentIndex].GetAlternatives(context, requiredPrefix, runCache);
        }

    }
}
