namespace Solrato.Platform20.Common.GxP
{
    using System.Windows;

    /// <summary>
    /// Hack to make Resharper work when dealing with XAML resources otherwise will get

    /// "Cannot resolve resource file 'ExpressionDark.xaml' referenced in 'ExpressionDark.xaml"

    /// </summary>
    public partial class FakeAppForResharperResources : Application
    {
        /// <summary>
        /// The constructor does nothing; the class exists so XAML resource lookups resolve at
        /// design time.
        /// </summary>
        public FakeAppForResharperResources()
        {
        }
    }
}
