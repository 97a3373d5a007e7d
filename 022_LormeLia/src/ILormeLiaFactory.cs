namespace LormeLia
{
    /// <summary>
    /// interface to create an abstract ILormeLia
    /// </summary>
    public interface ILormeLiaFactory
    {
        /// <summary>
        /// Creates a new browser instance
        /// </summary>
        /// <returns>a new browser instance</returns>
        ILormeLia CreateBrowser();
    }
}
