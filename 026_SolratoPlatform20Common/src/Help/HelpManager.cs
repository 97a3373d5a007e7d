using System;
using System.Windows.Forms;

namespace Solrato.Platform20.Common.Help
{
    public class HelpManager : IHelpManager
    {
        private readonly string _helpFile;

        public Uri HelpFile { get; }

        public HelpManager(Uri helpFile)
            : this(helpFile, string.Empty)
        {
        }

        /// <summary>
        /// The page name or topic id opened while no help context is set.
        /// </summary>
        private readonly string _context = "";

        private IInstrumentBasedHelpSelection _instrumentPreferences;

        private IInstrumentBasedHelpSelection _connectedInstrument;

        public HelpManager(Uri helpFile, string context)
        {
            if (helpFile != null)
            {
                HelpFile = helpFile;
                _helpFile = helpFile.AbsoluteUri;
            }
            if (!string.IsNullOrEmpty(context))
            {
                _context = context;
            }
        }

        public IHelpContext CurrentContext { get; set; }

        public void DefineInstrumentRelations(IInstrumentBasedHelpSelection instrumentPreferences, IInstrumentBasedHelpSelection connectedInstrument)
        {
            _instrumentPreferences = instrumentPreferences;
            _connectedInstrument = connectedInstrument;
        }

        /// <summary>
        /// Opens the page of the current context; a context without a content type of its own
        /// takes the series of the instrument relations.
        /// </summary>
        public void ShowHelp()
        {
            if (CurrentContext == null)
            {
                ShowTopic(_context);
                return;
            }

            var helpType = CurrentContext.HelpType;
            if (helpType == HelpContentType.Undefined)
            {
                helpType = _connectedInstrument?.CurrentHelpContentType ?? HelpContentType.Undefined;
            }
            if (helpType == HelpContentType.Undefined)
            {
                helpType = _instrumentPreferences?.CurrentHelpContentType ?? HelpContentType.Undefined;
            }

            ShowTopic(CurrentContext.HelpPageName(helpType));
        }

        /// <summary>
        /// Opens the page of the given context with its own content type, whatever is shown now.
        /// </summary>
        public void ShowHelpNonContextSensitive(IHelpContext helpContext)
        {
            ShowTopic(helpContext.HelpPageName(helpContext.HelpType));
        }

        private void ShowTopic(string context)
        {
            // Without a context the help file opens at its default page; a context ending in
            // ".html" is opened as a topic page, anything else is passed as a topic id.
            if (string.IsNullOrEmpty(context))
            {
                System.Windows.Forms.Help.ShowHelp(null, _helpFile);
            }
            else if (context.EndsWith(".html", StringComparison.InvariantCultureIgnoreCase))
            {
                System.Windows.Forms.Help.ShowHelp(null, _helpFile, HelpNavigator.Topic, context);
            }
            else
            {
                System.Windows.Forms.Help.ShowHelp(null, _helpFile, HelpNavigator.TopicId, context);
            }
        }
    }
}
