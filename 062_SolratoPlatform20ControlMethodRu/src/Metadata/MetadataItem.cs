/*
 * Represents one named metadata value that is either text or a number, with an optional lock flag.
 * Typed accessors throw, or return false, when the stored type does not match. Value holds a
 * string or a boxed double according to DataType, and is null for an item created with a type
 * only. Static helpers recognise and strip the '#' and '$' custom-key suffixes. ToString renders
 * name=value, with '^' marking a locked item.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace Solrato.Platform20.Control.MethodRun.Metadata
{
    /// <summary>
    /// Meta data common to both the injection and rack metadata
    /// </summary>
    public class MetadataItem : ICloneable
    {
        public string Name { get; }
        public MetadataType DataType { get; }
        /// <summary>
        /// All four properties are set only in constructors, so an item does not change after it is
        /// created.
        /// </summary>
        public Object Value { get; }
        public bool IsLocked { get; }

        public string TextValue
        {
            get
            {
                if (DataType != MetadataType.Text)
                {
                    throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, "{0} accessed as text", DataType));
                }
                // A null Value is returned here as null.
                return (string) Value;
            }
        }

        /// <summary>
        /// Checks for null first, so a null number-typed item gives null, while a non-null number
        /// still throws through TextValue.
        /// </summary>
        public string TextValueOrNull => Value == null ? null : TextValue;

        public double NumericValue
        {
            get
            {
                if (DataType != MetadataType.Number)
                {
                    throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, "{0} accessed as a numeric value", DataType));
                }
                // Unboxing needs a non-null Value; NumericValueOrNull checks that first.
                return (double)Value;
            }
        }
        public double? NumericValueOrNull => Value == null ? null : NumericValue;
        public bool IsNull => Value == null;

        public static bool IsCustomData(string name)
        {
            if (String.IsNullOrWhiteSpace(name)) { return false; }
            // A lone "#" or "$" is not custom because its length is 1, while "Conc#" is.
            return name.Length > 1
                && (name.EndsWith("#", StringComparison.OrdinalIgnoreCase)
                || name.EndsWith("$", StringComparison.OrdinalIgnoreCase));
        }

        public static string GetPureName(String name)
        {
            if (name == null) { throw new ArgumentNullException("name"); }
            if (!IsCustomData(name)) { return name; }
            // Removes only one trailing character: "Conc#" gives "Conc" and "A$$" gives "A$".
            return name.Substring(0, name.Length - 1);
        }

        /// <summary>
        /// The two constructors without isLocked leave IsLocked false.
        /// </summary>
        internal MetadataItem(String theName, String text)
        {
            Name = theName;
            DataType = MetadataType.Text;
            Value = text;
        }

        internal MetadataItem(String theName, double number)
        {
            Name = theName;
            DataType = MetadataType.Number;
            Value = number;
        }

		internal MetadataItem(String theName, String text, bool isLocked)
		{
			Name = theName;
			DataType = MetadataType.Text;			
			Value = text;
			IsLocked = isLocked;
		}

		internal MetadataItem(String theName, double number, bool isLocked)
		{
			Name = theName;
			DataType = MetadataType.Number;
			Value = number;
			IsLocked = isLocked;
		}

		/// <summary>
		/// Creates a typed item with a null Value, as used for &lt;null&gt; and #NA entries when
		/// rack data is loaded.
		/// </summary>
		internal MetadataItem(String theName, MetadataType type, bool isLocked)
		{
			Name = theName;
			DataType = type;
			Value = null;
			IsLocked = isLocked;
		}

		internal MetadataItem(MetadataItem metadata)
        {
            Name = metadata.Name;
            DataType = metadata.DataType;
            Value = metadata.Value;
            IsLocked = metadata.IsLocked;
        }

        public bool TryGetTextValue(out String value)
        {
            // The out value is "" on a type mismatch. For a text item with a null Value it becomes
            // null, and true is still returned.
            value = "";
            if (DataType != MetadataType.Text) {return false;}
            value = (String)Value;
            return true;
        }

        public bool TryGetNumericValue(out double value)
        {
            value = 0;
            if (DataType != MetadataType.Number) {return false;}
            value = (double)Value;
            return true;
        }

        public virtual Object Clone()
        {
            // Makes a shallow copy. This class's properties hold strings or boxed doubles, which
            // cannot be changed in place.
            return MemberwiseClone();
        }

        public static int CaseInsensitiveCompare(MetadataItem first, MetadataItem second)
        {
            if (first == null) {throw new ArgumentNullException("first");}
            if (second == null) { throw new ArgumentNullException("second");}
			// Fits a Comparison<MetadataItem>, sorting items by Name while ignoring case.
			return String.Compare(first.Name, second.Name, StringComparison.OrdinalIgnoreCase);
        }

        [SuppressMessage("ReSharper", "LocalizableElement")]
        public override String ToString()
        {
            var buffer = new System.Text.StringBuilder(this.Name);
            buffer.Append("=");
            // Examples: Solution="abc", Conc=2.5 in the invariant culture, MW=null, and a trailing
            // ^ when locked, as in Conc=2.5^.
            if (this.Value == null)
            { buffer.Append("null"); }
            else if (DataType == MetadataType.Text)
            {
                buffer.Append('"');
                buffer.Append(this.Value);
                buffer.Append('"');
            }
            else
            {
                double numericValue = ( double)this.Value;
                buffer.Append(numericValue.ToString(NumberFormatInfo.InvariantInfo));
            }
		    if (this.IsLocked) { buffer.Append('^'); }
            return buffer.ToString();
        }
    }
}
