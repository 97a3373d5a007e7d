namespace Solrato.Platform20.Common.Help
{
    /// <summary>
    /// <para>This interface provides all required information to be able to show context
    /// sensitive help files.</para>
    /// </summary>
    public interface IHelpContext
    {
        /// <summary>
        /// Returns the help page that we wish to show
        /// </summary>
        HelpPages HelpPage { get; }

        /// <summary>
        /// Returns the page name of the requested help page depending on help type.
        /// </summary>
        /// <param name="helpType">The current help type (e.g. <see cref="HelpContentType.GxP"/> or <see cref="HelpContentType.Evaluation"/>).</param>
        /// <returns>The html page name mapped to the help page.</returns>
        string HelpPageName(HelpContentType helpType);

        /// <summary>
        /// Returns the <see cref="HelpContentType"/> of the requested html page.
        /// </summary>
        HelpContentType HelpType { get; }

    }
}
