/*
 * Scans a string from a movable cursor and pulls numbers, names and double-quoted strings off the
 * text that remains. Setting StringToBeParsed cleans the text, caches its characters and resets
 * the cursor to zero. Each TryGet method reads from the cursor and moves it only on success, so a
 * caller can try one token kind after another at the same position. Reads past the end return '\0'
 * or empty results instead of throwing. Clone copies the text, the cursor and the extra name
 * characters, and passes along the same NumberFormatInfo instance.
 */
#region

using System;
using System.Text;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;

#endregion

namespace Solrato.Platform20.Common.Expressions
{
	public class StringParser : ICloneable
	{
		#region Object Creation and Initialize

		[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string")]
		public StringParser(string stringValue, NumberFormatInfo numberFormat)
		{
			_numberFormat = numberFormat;
			StringToBeParsed = stringValue;
		}

		public StringParser(NumberFormatInfo numberFormat)
		{
			_numberFormat = numberFormat;
			StringToBeParsed = "";
		}

		#endregion

		/// <summary>
		/// Maps the double prime and the curly double quotes to '"' and the en dash to '-', so
		/// typographic quotes and dashes scan like the ASCII characters that the scanning methods
		/// compare against.
		/// </summary>
		public static string ReplaceNastyCharacters(string textToBeCleaned)
		{
			if (textToBeCleaned.IndexOf('″') != -1)
			{
				textToBeCleaned = textToBeCleaned.Replace('″', '"');
			}
			if (textToBeCleaned.IndexOf('”') != -1)
			{
				textToBeCleaned = textToBeCleaned.Replace('”', '"');
			}
			if (textToBeCleaned.IndexOf('“') != -1)
			{
				textToBeCleaned = textToBeCleaned.Replace('“', '"');
			}
			if (textToBeCleaned.IndexOf('–') != -1)
			{
				textToBeCleaned = textToBeCleaned.Replace('–', '-');
			}
			return textToBeCleaned;
		} //end:ReplaceNastyCharacters()

		/// <summary>
		/// The constructor resets the cursor through StringToBeParsed, so the initializer must
		/// assign _myCurrentChar after construction to keep the position. Cleaning the already
		/// cleaned text again changes nothing.
		/// </summary>
		public StringParser Clone()
		{
			StringParser myClone =
				new StringParser(StringToBeParsed, _numberFormat) { AdditionalValidCharsInNames = AdditionalValidCharsInNames, _myCurrentChar = _myCurrentChar };

			return myClone;
		} //end:Clone()

		#region Access Properties

		public char CurrentChar
		{
			get
			{
				if (_myCurrentChar > _maxIndex)
				{
					return '\0';
				}
				return _chars[_myCurrentChar];
			}
		}

		/// <summary>
		/// Once the end is passed, this returns the last valid index; for an empty string _maxIndex
		/// is -1, so it returns -1.
		/// </summary>
		public int CurrentCharIndex
		{
			get
			{
				if (_myCurrentChar <= _maxIndex)
				{
					return _myCurrentChar;
				}
				return _maxIndex;
			}
		}

		public string AdditionalValidCharsInNames
		{
			get
			{
				return _userDefinedNameCharacters;
			}
			set
			{
				_userDefinedNameCharacters = value ?? "";
				// '_' is always prepended, so names accept underscores after the first character
				// even when the user list leaves them out.
				_additionalValidNameCharacters = "_" + _userDefinedNameCharacters;
			}//end-set
		}

		public string StringToBeParsed
		{
			get
			{
				return _string;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(nameof(value));
				}
				_string = ReplaceNastyCharacters(value);
				// _maxIndex is Length - 1, or -1 for an empty string, and every bounds check in
				// the class compares against it.
				_chars = _string.ToCharArray();
				_maxIndex = _string.Length - 1;
				_myCurrentChar = 0;
			}//end-set 
		}

		#endregion

		#region String Parsing

		[SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "NonWhite")]
		public void WindToNonWhiteSpaceChar()
		{
			if (_myCurrentChar > _maxIndex)
			{
				return;
			}

			// If only whitespace remains, this stops with the cursor one past the end, where
			// IsEndReached is true.
			while (Char.IsWhiteSpace(_chars[_myCurrentChar]))
			{
				_myCurrentChar++;
				if (_myCurrentChar > _maxIndex)
				{
					return;
				}
			}
		} //end:WindToNonWhiteSpaceChar()

		/// <summary>
		/// Advances before reading, so it returns the character after the current one; repeated
		/// calls keep incrementing past the end.
		/// </summary>
		public char NextChar()
		{
			_myCurrentChar++;
			if (_myCurrentChar > _maxIndex)
			{
				return '\0';
			}
			return _chars[_myCurrentChar];
		}

		/// <summary>
		/// Only the upper bound is checked, and the cursor does not move.
		/// </summary>
		public char PeekChar(int offset)
		{
			if (_myCurrentChar + offset > _maxIndex)
			{
				return '\0';
			}
			return _chars[_myCurrentChar + offset];
		}

		public bool IsEndReached()
		{
			return (_myCurrentChar > _maxIndex);
		} //end:IsEndReached():bool

		public bool TryGetDouble(out double value)
		{
			value = 0.0;
			if (_myCurrentChar > _maxIndex)
			{
				return false;
			}

			var c = _chars[_myCurrentChar];
			var startPoint = _myCurrentChar;
			var testPoint = _myCurrentChar;
			var didSeparator = false;
			var didDigit = false;
			var outOfBounds = false;

			// Only the first character of each sign and separator string from the NumberFormatInfo
			// is compared.
			if (c == _numberFormat.NegativeSign[0] || c == _numberFormat.PositiveSign[0])
			{
				testPoint++;
			}

			if (testPoint > _maxIndex)
			{
				return false;
			}

			do
			{
				c = _chars[testPoint];
				if (Char.IsDigit(c))
				{
					didDigit = true;
				}
				else if (c == _numberFormat.NumberDecimalSeparator[0])
				{
					// didDigit counts only digits since the last separator. For "1.2.3" the second
					// '.' ends the number, 1.2 is parsed and the cursor rests on that '.'. "5."
					// followed by a non-digit returns false, while ".5" parses.
					if (didSeparator)
					{
						if (didDigit)
						{
							outOfBounds = true;
							break;
						}
						return false;
					}
					didDigit = false;
					didSeparator = true;
				}
				else if (c == 'e' || c == 'E')
				{
					break;
				}
				else
				{
					outOfBounds = true;
					break;
				}
				testPoint++;
			} while (testPoint <= _maxIndex);

			if (outOfBounds)
			{
				if (didDigit)
				{
					value = Double.Parse(_string.Substring(startPoint, testPoint - startPoint), NumberStyles.Float, _numberFormat);
					_myCurrentChar = testPoint;
					return true;
				}
				return false;
			}

			// Reaching here means the loop stopped at 'e'/'E' or ran off the end of the text.
			var expPoint = testPoint;
			var exponentDigits = false;

			// This covers both the end of the text and an 'e' as the last character; in the second
			// case the 'e' is excluded and the cursor is left on it.
			if (testPoint >= _maxIndex)
			{
				if (didDigit)
				{
					value = Double.Parse(_string.Substring(startPoint, testPoint - startPoint), NumberStyles.Float, _numberFormat);
					_myCurrentChar = testPoint;
					return true;
				}
				return false;
			}

			testPoint++;
			c = _chars[testPoint];

			// An exponent sign is consumed only when another character follows it.
			if ((c == _numberFormat.NegativeSign[0] || c == _numberFormat.PositiveSign[0]) && testPoint < _maxIndex)
			{
				testPoint++;
				c = _chars[testPoint];
			}

			while (Char.IsDigit(c))
			{
				testPoint++;
				exponentDigits = true;
				if (testPoint > _maxIndex)
				{
					break;
				}
				c = _chars[testPoint];
			}

			if (didDigit && exponentDigits)
			{
				value = Double.Parse(_string.Substring(startPoint, testPoint - startPoint), NumberStyles.Float, _numberFormat);
				_myCurrentChar = testPoint;
				return true;
			}
			else if (didDigit)
			{
				value = Double.Parse(_string.Substring(startPoint, expPoint - startPoint), NumberStyles.Float, _numberFormat);
				_myCurrentChar = expPoint;
				return true;
			}

			return false;
		} //end:TryGetDouble():bool

		public bool TryGetName(out string name)
		{
			name = null;
			var startPoint = _myCurrentChar;
			var testPoint = _myCurrentChar;

			if (_myCurrentChar > _maxIndex)
			{
				return false;
			}

			// A name must start with a letter or '_'. After that, letters, digits and the extra
			// name characters are accepted, so with the default "." the text "a.b" is one name.
			if (!Char.IsLetter(_chars[testPoint]) && _chars[testPoint] != '_')
			{
				return false;
			}
			testPoint++;

			for (; testPoint <= _maxIndex; testPoint++)
			{
				if (!Char.IsLetterOrDigit(_chars[testPoint]) &&
					(_additionalValidNameCharacters.Length <= 0 || _additionalValidNameCharacters.IndexOf(_chars[testPoint]) < 0))
				{
					break;
				}
			}

			name = _string.Substring(startPoint, testPoint - startPoint);
			_myCurrentChar = testPoint; //remember: we have to look at the last char again - there might be another match
			return true;
		} //end:TryGetName():bool

		public bool TryGetQuotedString(out string stringValue)
		{
			var testPoint = _myCurrentChar;
			var myStringValue = new StringBuilder((_maxIndex - _myCurrentChar) + 2);

			stringValue = null;
			if (_myCurrentChar > _maxIndex)
			{
				return false;
			}

			if (_chars[testPoint] != '"')
			{
				return false;
			}
			testPoint++;

			if (testPoint > _maxIndex)
			{
				return false;
			}

			do
			{
				// A doubled quote inside the string stands for one literal quote, so "a""b" yields
				// a"b.
				if (_chars[testPoint] == '"')
				{
					if (testPoint < _maxIndex && _chars[testPoint + 1] == '"')
					{
						testPoint++;
						myStringValue.Append('"');
					}
					else
					{
						break;
					}
				}
				else
				{
					myStringValue.Append(_chars[testPoint]);
				}
				testPoint++;
			}
			while (testPoint <= _maxIndex);

			// A string with no closing quote returns false and leaves the cursor unchanged.
			if (testPoint > _maxIndex)
			{
				return false;
			}

			// The cursor moves past the closing quote.
			_myCurrentChar = testPoint + 1;
			stringValue = myStringValue.ToString();
			return true;
		} //end:TryGetQuotedString():bool

		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
		public string GetRestOfString()
		{
			if (_myCurrentChar > _maxIndex)
			{
				return "";
			}

			// Returns the unread text without moving the cursor.
			return _string.Substring(_myCurrentChar);
		} //end:GetRestOfString():string

		#endregion

		#region Private / Protected

		private object CloneObject()
		{
			return Clone();
		}

		#endregion

		object ICloneable.Clone()
		{
			return CloneObject();
		}

		#region Instance Variables

		private string _string;
		private char[] _chars;
		private int _myCurrentChar;
		private int _maxIndex;
		/// <summary>
		/// These defaults match what the AdditionalValidCharsInNames setter would produce for ".",
		/// because the constructors never call that setter.
		/// </summary>
		private string _additionalValidNameCharacters = "_.";
		private string _userDefinedNameCharacters = ".";
		private readonly NumberFormatInfo _numberFormat;

		#endregion
	}//end-class:StringParser
}
