namespace Solrato.Platform20.Common.Positioning
{
   /// <summary>
   /// Defines different modes of auto positioning of samples in a rack
   /// </summary>
   public enum PositioningMode
   {
      /// <summary>
      /// Re-calculates and repositions samples based on amount of samples and available vials.
      /// Might change positioning of existing samples.
      /// </summary>
      AutoPosition,

      /// <summary>
      /// Changes only the position of samples that are new or where the concentration requirements 
      /// differ from other samples group.
      /// </summary>
      OnlyAutoPositionNewOrChangedRows
   }
}
