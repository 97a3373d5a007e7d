/*
 * A chip insertion page whose Verify requires a chip type and a chip name, each present and at
 * most 50 characters long.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace  Solrato.Platform20.Control.ToolDriver.Models
{
    public class ChipPage : PageBase
    {
        public ChipPage()
        {
            ToolPageType = "INSERTCHIP";
        }

        public string Experiment { get; set; }

        public string ChipType { get; set; }
        public string ChipName { get; set; }
        public string LotNumber { get; set; } 

        /// <summary>
        /// Checks both fields and collects every failure instead of stopping at the first, each
        /// message starting on a new line. For example, an empty type plus a 60-character name
        /// returns false with both the type and the name messages.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "0#")]
        public override bool Verify(out string errorMessage)
        {
            errorMessage = "";
            bool returnValue = true;
            if (string.IsNullOrEmpty(ChipType))
            {
                returnValue = false;
                errorMessage += "\nType is mandatory."; 
            }
            else if (ChipType.Length > 50)
            {
                returnValue = false;
                errorMessage += "\nType length cannot exceed " + 50.ToString(NumberFormatInfo.InvariantInfo);
            }

            if (string.IsNullOrEmpty(ChipName))
            {
                returnValue = false;
                errorMessage += "\nId is mandatory.";
            }
            else if (ChipName.Length > 50)
            {
                returnValue = false;
                errorMessage += "\nName length cannot exceed " + 50.ToString(NumberFormatInfo.InvariantInfo);
            }

            return returnValue;
        }
    }
}
