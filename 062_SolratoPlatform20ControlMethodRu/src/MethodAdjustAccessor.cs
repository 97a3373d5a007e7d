namespace Solrato.Platform20.Control.MethodRun
{
    /// <summary>
    /// Unit used when AProg times are adjusted.
    /// </summary>
    public enum AProgTimeAdjustment
    {
        None,
        Minutes,
        Seconds,
    }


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
