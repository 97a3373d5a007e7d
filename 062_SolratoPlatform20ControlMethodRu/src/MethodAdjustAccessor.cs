namespace Solrato.Platform20.Control.MethodRun
{
#if REPEATED_DEFINITION // repeat of a type built once elsewhere in this part
    /// <summary>
    /// Unit used when AProg times are adjusted.
    /// </summary>
    public enum AProgTimeAdjustment
    {
        None,
        Minutes,
        Seconds,
    }
#endif


    public class MethodAdjustArguments
    {
        public AProgTimeAdjustment TimeAdjustment { get; set; }

        public int IndentSize { get; set; }
        
        public bool UseArgumentAlignment { get; set; }

        /// <summary>
        /// Defaults: no time adjustment, an indent of 2 and no argument alignment.
        /// </summary>
        public MethodAdjustArguments()
        {
            TimeAdjustment = AProgTimeAdjustment.None;
            IndentSize = 2;
            UseArgumentAlignment = false;
        }
    }

}
