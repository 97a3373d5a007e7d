using System.Windows;
using System.Windows.Media;

namespace Mimera.GALSATIX.Chart
{
   /// <summary>
   ///   Style settings of a data point marker
   /// </summary>
   public class DataPointStyle
   {
      /// <summary>
      ///   Initializes a new instance with the default marker style
      /// </summary>
      public DataPointStyle()
      {
         // The defaults are a visible 6x6 rectangle with a dark-red 1-unit outline and a red fill.
         // The pen and brush are created once per instance.
         Visibility = true;
         Size = new Size(6, 6);
         Style = MarkerStyle.Rectangle;
         Pen = new Pen(Brushes.DarkRed, 1);
         Brush = Brushes.Red;
      }

      /// <summary>
      ///   Gets or sets a value indicating whether this
      ///   instance is visible.
      /// </summary>
      /// <value>
      ///   <c>true</c> if this instance is visible; otherwise,
      ///   <c>false</c>.
      /// </value>
      public bool Visibility { get; set; }

      /// <summary>
      ///   Gets or sets the size.
      /// </summary>
      /// <value>
      ///   The size.
      /// </value>
      public Size Size { get; set; }

      /// <summary>
      ///   Gets or sets the style.
      /// </summary>
      /// <value>
      ///   The Shape.
      /// </value>
      public MarkerStyle Style { get; set; }

      /// <summary>
      ///   Gets or sets the pen.
      /// </summary>
      /// <value>
      ///   The pen.
      /// </value>
      public Pen Pen { get; set; }

      /// <summary>
      ///   Gets or sets the brush.
      /// </summary>
      /// <value>
      ///   The brush.
      /// </value>
      public Brush Brush { get; set; }
   }
}
