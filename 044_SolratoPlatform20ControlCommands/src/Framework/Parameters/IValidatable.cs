namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    /// <summary>
    /// Interface that defines an object that can be revalidated during specific events
    /// </summary>
    public interface IValidatable
    {
        /// <summary>
        /// Called when the object should perform revalidation 
        /// </summary>
        void Validate();
    }
}
