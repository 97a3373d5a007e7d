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

        private string _context = "";

        /// <summary>
        /// A null helpFile leaves HelpFile and the path null; an empty context keeps the default
        /// empty one.
        /// </summary>
        public HelpManager(Uri helpFile, string context)
        {
            if (helpFile != null)
            {
                HelpFile = helpFile;
                _helpFile = helpFile.AbsoluteUri;
            }
            if (!string.IsNullOrEmpty(context))
            {
                CurrentContext(context);
            }
        }

        public void ShowHelp()
        {
            // Without a context the help file opens at its default page; a context ending in
            // ".html" is opened as a topic page, anything else is passed as a topic id.
            if (string.IsNullOrEmpty(_context))
            {
                System.Windows.Forms.Help.ShowHelp(null, _helpFile);
            }
            else if (_context.EndsWith(".html", StringComparison.InvariantCultureIgnoreCase))
            {
                System.Windows.Forms.Help.ShowHelp(null, _helpFile, HelpNavigator.Topic, _context);
            }
            else
            {
                System.Windows.Forms.Help.ShowHelp(null, _helpFile, HelpNavigator.TopicId, _context);
            }
        }

        public void CurrentContext(string context)
        {
            _context = context;
        }
    }
}
