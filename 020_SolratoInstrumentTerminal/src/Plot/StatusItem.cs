/*
 * Holds one named instrument status value as a double, together with its type, the chart series it
 * draws to and the time of its last update. ToValue turns instrument text into a number according
 * to the type, and StringToStatusType maps a type name to the enum.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms.DataVisualization.Charting;


namespace Solrato.InstrumentTerminal.Plot
{
	public class StatusItem 
	{
		public string Name { get; private set; }
		public double Value { get; set; }
		public StatusType StatusType { get; private set; }
		public int SeriesId { get; set; }
		public bool Checked { get; set; }
		public Series Series { get; set; }
		public LinkedListNode<StatusItem> ListNode { get; set; }

		public DateTime UpdateTime { get; set; } = DateTime.Now;

		/// <summary>
		/// ExitCode, String and None count as not numeric.
		/// </summary>
		public bool IsNumberic => StatusType == StatusType.UInt || StatusType == StatusType.Integer || StatusType == StatusType.Boolean || StatusType == StatusType.Double;


		public StatusItem( string name, double value, StatusType type )
		{
			Name = name;
			Value = value;
			StatusType = type;
		}

		/// <summary>
		/// StatusType is set before ToValue is called, because ToValue reads it to pick the boolean
		/// rule.
		/// </summary>
		public StatusItem( string name, string value, StatusType type )
		{
			Name = name;
			StatusType = type;
			Value = ToValue( value );
		}

		public double ToValue( string text )
		{
			// For example, "FALSE" gives 0, while "0.0" or "off" gives 1.
			if ( StatusType == StatusType.Boolean )
			{
				// Everything except 'false' and '0' is true
				return text.Equals( "false", StringComparison.OrdinalIgnoreCase ) || text == "0" ? 0 : 1;
			}
			// Decimal text is tried before hex, so "10" gives 10 and not 16. A text such as "FF"
			// fails here and falls through to the hex parse, giving 255. Text that neither parse
			// accepts gives -1.
			if ( double.TryParse( text, NumberStyles.Float, CultureInfo.InvariantCulture, out double value ) )
			{
				return value;
			}
			if ( uint.TryParse( text, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint result ) )
			{
				return result;
			}
			return -1;
		}

		/// <summary>
		/// Matching ignores case, so "uint" gives UInt; any other name gives None.
		/// </summary>
		public static StatusType StringToStatusType(string text)
		{
			if ( text.Equals( "Boolean", StringComparison.OrdinalIgnoreCase ) )
			{
				return StatusType.Boolean;
			}
			if ( text.Equals( "ExitCode", StringComparison.OrdinalIgnoreCase ) )
			{
				return StatusType.ExitCode;
			}
			if ( text.Equals( "Integer", StringComparison.OrdinalIgnoreCase ) )
			{
				return StatusType.Integer;
			}
			if ( text.Equals( "UInt", StringComparison.OrdinalIgnoreCase ) )
			{
				return StatusType.UInt;
			}
			if ( text.Equals( "Double", StringComparison.OrdinalIgnoreCase ) )
			{
				return StatusType.Double;
			}
			if ( text.Equals( "String", StringComparison.OrdinalIgnoreCase ) )
			{
				return StatusType.String;
			}
			return StatusType.None;
		}

		public override string ToString()
		{
			 return Name;
		}
		
		/// <summary>
		/// This is a shallow copy, so the clone shares the same Series and ListNode references as
		/// the original.
		/// </summary>
		public StatusItem Clone()
		{
			return (StatusItem) MemberwiseClone();
		}


	}
}
