/*
 * Implements IHelpManager as a no-op: the help file is about:blank, the current context reads null
 * and ignores assignments, and both methods do nothing.
 */
using System;
using Solrato.Platform20.Common.Help;

namespace Solrato.Insight.Server.Evaluation
{
    internal sealed class NullHelpManager : IHelpManager
    {
        public Uri HelpFile => new Uri("about:blank");

        public IHelpContext CurrentContext
        {
            get => null;
            set { }
        }

        public void DefineInstrumentRelations(IInstrumentBasedHelpSelection instrumentPreferences, IInstrumentBasedHelpSelection connectedInstrument)
        {
        }

        public void ShowHelp()
        {
        }
    }
}
