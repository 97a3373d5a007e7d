using System;



namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Annotation text changed event args
    /// </summary>
    public class AnnotationTextChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor of Annotation text changed event args
        /// </summary>        
        public AnnotationTextChangedEventArgs(
            string oldText, string newText)
        {           
            // Both texts are stored as given, with no null check and no comparison, so equal old
            // and new values still make a notice.
            OldText = oldText;
            NewText = newText;           
        }

        /// <summary>
        /// Flag to indicate whether the event is handled. Default is false.
        /// </summary>
        public bool Handled
        {
            get;
            set;
        }

        /// <summary>
        /// old text value
        /// </summary>     
        public string OldText
        {
            // Unlike the axis and rendering args, both texts stay publicly settable after
            // construction, so any handler can overwrite them.
            get;
            set;
        }

        /// <summary>
        /// new text value
        /// </summary>     
        public string NewText
        {
            get;
            set;
        }
    }
}
