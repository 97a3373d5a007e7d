#region Using directives
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;

using Solrato.Platform20.Common.Expressions;
#endregion

namespace Solrato.Platform20.Text.RTFReportGenerator
{
	/// <summary>
	/// Data item from Application Data Bags
	/// </summary>
	public class ApplicationDataItem
	{
		#region Constants
		/// <summary>
		///Container tag for XmlBag
		/// </summary>
		private const string _XMLBAGCOLLECTION_TAG = "xmlBagCollection";

		/// <summary>
		/// Container tag for single bag
		/// </summary>
		private const string _XMLBAG_TAG = "xmlBag";

		private const string _VERSION_ATTRIBUTE = "version";
		private const string _KEY_ATTRIBUTE = "key";
		private const string _NAME_ATTRIBUTE = "name";
		private const string _VALUE_ATTRIBUTE = "value";

		private const string _ITEM_STRING = "string";
		private const string _ITEM_INTEGER = "integer";
		private const string _ITEM_LONG = "long";
		private const string _ITEM_BOOLEAN = "boolean";
		private const string _ITEM_DOUBLE = "double";
		private const string _ITEM_XMLBAG = "xmlBagItem";

		private const string _VALUE_TRUE = "true";

		private const int _VALUEASATTRIBUTE_VERSION = 1;
		#endregion

		#region Properties
		/// <summary>
		/// Name of the stream
		/// </summary>
		public string Name
		{
			get { return _name; }
		}

		/// <summary>
		/// Result item representing the ruond trip synmetric xml data
		/// </summary>
		public ResultItem Data
		{
			get
			{
				// Loading is lazy. Setting RawData clears _data, so the next read parses again. A
				// parse failure leaves a partly filled root in _data, and that partial data is
				// returned on later reads.
				if (_data == null)
				{
					LoadBags();
				}
				return _data;
			}
		}

		/// <summary>
		/// The raw data to set or retrieve (if set, the data will be refreshed)
		/// </summary>
		public string RawData
		{
			get { return _rawData; }
			set
			{
				if (value != _rawData)
				{
					// Setting the same value again keeps both the cached data and the Dirty flag
					// unchanged.
					_rawData = value;
					_dirty = true;
					_data = null;
				}
			}
		}

		/// <summary>
		/// Flag indicating if the RawData was set
		/// </summary>
		public bool Dirty
		{
			get { return _dirty; }
			set { _dirty = value; }
		}
		#endregion

		#region ReadOnly  Fields
		/// <summary>
		/// Name of the strean
		/// </summary>
		private readonly string _name;
		#endregion

		#region Fields
		/// <summary>
		/// Raw data of the stream
		/// </summary>
		private string _rawData;

		/// <summary>
		/// Translated data
		/// </summary>
		private ResultItem _data;

		/// <summary>
		/// Flag indicating if the data is teh same as in the file
		/// </summary>
		private bool _dirty;
		#endregion

		/// <summary>
		/// CTor with the stream information
		/// </summary>
		/// <param name="streamName">Name of the stream</param>
		/// <param name="streamData">Raw data of the stream</param>
		public ApplicationDataItem(string streamName, string streamData)
		{
			_name = streamName;
			_rawData = streamData;
		}

		#region Private Methods
		/// <summary>
		/// Check if the _rawData contains the xml data (starts with '%lt;' at the begining of the string, after the whitespaces)
		/// </summary>
		/// <returns>True if the _rawData contains the xml data</returns>
		private bool ContainsXmlData()
		{
			// Only tabs and spaces are trimmed. Leading newlines or a byte-order mark stop the
			// data from being detected as XML, and it then falls through to the ini parser.
			return _rawData.Trim(new char[] { '\t', ' ' }).StartsWith('<'.ToString(), StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Load the content of _rawData as Ini-File data
		/// </summary>
		private void LoadBagsAsIniFileData()
		{
			ResultItem item = null;
			int numberofSections = 0;

			StringReader input;
			try
			{
				input = new StringReader(_rawData);
				try
				{
					for (string line = input.ReadLine(); line != null; line = input.ReadLine())
					{
						line = line.Trim(new char[] { '\t', ' ' });
						// Trim white spaces
						if ((line.Trim().Length > 0) && (line.StartsWith(";", StringComparison.Ordinal) == false)) //make sure the line does not start with ';' as it is a start of a comment in the ini file
						{
							if (line.StartsWith("[", StringComparison.Ordinal) == true)
							{
								// Section
								string sectionName = line.Substring(1);
								int endIndex = sectionName.IndexOf(']');
								if (endIndex >= 0)
								{
									sectionName = sectionName.Substring(0, endIndex);
								}

								++numberofSections;
								// _data must already be created by LoadBags before this method
								// runs.
								item = _data.GetOrCreateResultItem(sectionName);
							}
							else
							{
								// key value pair
								int equalIndex = line.IndexOf('=');
								// A line with no '=' or starting with '=' (an empty key) is
								// ignored.
								if (equalIndex > 0)
								{
									if (item == null)
									{
										// unnamed section
										item = _data.GetOrCreateResultItem("untitled");
									}

									// The count is of sections seen so far, not in the whole file.
									// Keys under the first section are always stored as untyped
									// strings, even when later sections use type suffixes.
									if (numberofSections <= 1)
									{
										//only 1 section is in the ini file, assume version 1 and store the value as string
										item.GetOrCreateResultItem(line.Substring(0, equalIndex), new Token(line.Substring(equalIndex + 1)));
									}
									else
									{
										//2 and more sections in the ini file, get value type from the suffix
										string key = line.Substring(0, equalIndex);
										// These lines assume the value has at least one character,
										// a type letter, after '='. "key=" makes Substring throw,
										// and the error is wrapped below as an ini-load failure.
										string type = line.Substring(equalIndex + 1, 1).ToUpper(CultureInfo.InvariantCulture);
										string value = line.Substring(equalIndex + 2);

										//convert the value to appropritate value type ('b' as bool 'i' as int 'r' as double or 's' as string
										switch (type)
										{
											case "B":
												// Any text other than "0" counts as true, including
												// empty text.
												item.GetOrCreateResultItem(key, new Token(value.Trim() != "0" ? true : false));
												break;
											case "I":
												item.GetOrCreateResultItem(key, new Token(Int32.Parse(value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo)));
												break;
											case "R":
												item.GetOrCreateResultItem(key, new Token(Double.Parse(value, NumberStyles.Float, NumberFormatInfo.InvariantInfo)));
												break;
											case "S":
												item.GetOrCreateResultItem(key, new Token(value));
												break;
											default:
												// unknown type - store as a string
												item.GetOrCreateResultItem(key, new Token(line.Substring(equalIndex + 1)));
												break;
										}
									}
								}
							}
						}
					}
				}
				finally
				{
					input.Close();
				}
			}
			catch (Exception inner)
			{
				throw new RtfReportException(RtfReportExceptionType.FailedToLoadAndInterpretApplicationIniFileData, inner);
			}
		}

		/// <summary>
		/// Load a KeyValuePair from an xml node (value stored as the inner text of the node)
		/// </summary>
		/// <param name="result">The result item where the key-value pair will be added</param>
		/// <param name="node">The xml node containinng the data</param>
		private void LoadXmlKeyValueItem(
			ResultItem result,
			XmlNode node)
		{
			// key value pair
			string key = node.Attributes[_KEY_ATTRIBUTE].Value;

			// Add the appropriate item
			switch (node.Name)
			{
				case _ITEM_STRING:
					result.GetOrCreateResultItem(key, new Token(node.InnerText));
					break;
				case _ITEM_INTEGER:
					result.GetOrCreateResultItem(key, new Token(Int32.Parse(node.InnerText, CultureInfo.InvariantCulture)));
					break;
				case _ITEM_BOOLEAN:
					result.GetOrCreateResultItem(key, new Token(string.Equals(node.InnerText, _VALUE_TRUE, StringComparison.OrdinalIgnoreCase)));
					break;
				case _ITEM_DOUBLE:
					result.GetOrCreateResultItem(key, new Token(Double.Parse(node.InnerText, NumberStyles.Float, NumberFormatInfo.InvariantInfo)));
					break;
				case _ITEM_LONG:
					result.GetOrCreateResultItem(key, new Token(Int64.Parse(node.InnerText, CultureInfo.InvariantCulture)));
					break;
				case _ITEM_XMLBAG:
					// Xml bag get the name from the sub-node
					ResultItem item = result.GetOrCreateResultItem(key);
					LoadXmlBag(item, node);
					break;
				default:
					// unknown node type
					throw new RtfReportException(RtfReportExceptionType.UnsupportedDataTypeInXmlNode);
			}
		}

		/// <summary>
		/// Load a KeyValuePair from an xml node with the version1 of the storage (value stired as an attribute)
		/// </summary>
		/// <param name="result">The result item where the key-value pair will be added</param>
		/// <param name="node">The xml node containinng the data</param>
		private void LoadXmlKeyValueItemFromVersion1(
			ResultItem result,
			XmlNode node)
		{
			// key value pair
			string key = node.Attributes[_KEY_ATTRIBUTE].Value;

			// Add the appropriate item
			switch (node.Name)
			{
				case _ITEM_STRING:
					result.GetOrCreateResultItem(key, new Token(node.Attributes[_VALUE_ATTRIBUTE].Value));
					break;
				case _ITEM_INTEGER:
					result.GetOrCreateResultItem(key, new Token(Int32.Parse(node.Attributes[_VALUE_ATTRIBUTE].Value, CultureInfo.InvariantCulture)));
					break;
				case _ITEM_BOOLEAN:
					result.GetOrCreateResultItem(key, new Token(string.Equals(node.Attributes[_VALUE_ATTRIBUTE].Value, _VALUE_TRUE, StringComparison.OrdinalIgnoreCase)));
					break;
				case _ITEM_DOUBLE:
					result.GetOrCreateResultItem(key, new Token(Double.Parse(node.Attributes[_VALUE_ATTRIBUTE].Value, NumberStyles.Float, NumberFormatInfo.InvariantInfo)));
					break;
				case _ITEM_LONG:
					result.GetOrCreateResultItem(key, new Token(Int64.Parse(node.Attributes[_VALUE_ATTRIBUTE].Value, CultureInfo.InvariantCulture)));
					break;
				case _ITEM_XMLBAG:
					// Xml bag get the name from the sub-node
					ResultItem item = result.GetOrCreateResultItem(key);
					LoadXmlBag(item, node);
					break;
				default:
					// unknown node type
					throw new RtfReportException(RtfReportExceptionType.UnsupportedDataTypeInXmlNode);
			}
		}

		/// <summary>
		/// Load an Xml bag from node
		/// </summary>
		/// <param name="result">Resul object where the bag hierachy will be added</param>
		/// <param name="bagNode">The node containing the bag</param>
		private void LoadXmlBag(ResultItem result, XmlNode bagNode)
		{
			// Check if we are starting at a xmlBagNode
			if (bagNode.Name != _XMLBAG_TAG)
			{
				// If there is no xmlBag child, bagNode becomes null and the attribute reads below
				// fail.
				bagNode = bagNode.SelectSingleNode(_XMLBAG_TAG);
			}

			// Find the name and create the holding item
			XmlAttribute nameAttribute = bagNode.Attributes[_NAME_ATTRIBUTE];
			string name = nameAttribute == null ? "untitled" : nameAttribute.Value;
			ResultItem item = result.GetOrCreateResultItem(name);

			// Read the version to determine how to read the data (as attribute or as text)
			int version = 1;
			// A bag with no version attribute is read as version 1, where values are stored in
			// attributes.
			XmlAttribute bagVersionAttribute = bagNode.Attributes[_VERSION_ATTRIBUTE];
			if (bagVersionAttribute != null)
			{
				version = Int32.Parse(bagVersionAttribute.Value, CultureInfo.InvariantCulture);
			}

			// Only version 1 reads values from attributes. Every other version, including 0 and
			// negative numbers, reads inner text.
			if (version == 1)
			{
				// All data is stored in the attributes and the items keys are storedas the xml nodes
				foreach (XmlNode node in bagNode.ChildNodes)
				{
					LoadXmlKeyValueItemFromVersion1(item, node);
				}
			}
			else
			{
				// Data is stored in the InnerText of the item nodes
				foreach (XmlNode node in bagNode.ChildNodes)
				{
					LoadXmlKeyValueItem(item, node);
				}
			}
		}

		/// <summary>
		/// Load the content of _rawData as Xml
		/// </summary>
		/// The xml has the following hierarchy - the first node is 'xmlBagCollection', all child nodes are bags and all their child nodes are 'xmlBagItem' elements, that have their attributes defined
		private void LoadBagsAsXml()
		{
			try
			{
				// Create XML document from the raw data
				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.Load(XmlReader.Create(new StringReader(_rawData)));

				// Select the xmlBagCollection
				XmlNode nodeToWalk = xmlDoc.SelectSingleNode(_XMLBAGCOLLECTION_TAG);

				// Find all xmlBag-s
				foreach (XmlNode node in nodeToWalk.ChildNodes)
				{
					if (node.Name == _XMLBAG_TAG)
					{
						// _data is filled in place. LoadBags must create the root item before
						// calling this method.
						LoadXmlBag(_data, node);
					}
				}
			}
			catch (Exception inner)
			{
				throw new RtfReportException(RtfReportExceptionType.FailedToLoadAndInterpretApplicationXmlData, inner);
			}
		}

		/// <summary>
		/// Load the bag from the _rawData
		/// </summary>
		private void LoadBags()
		{
			//create new 'root' result
			_data = new ResultItem(null, "root");

			if (ContainsXmlData())
			{
				LoadBagsAsXml();
			}
			else
			{
				LoadBagsAsIniFileData();
			}
		}
		#endregion
	}

	/// <summary>
	/// MemberClass CycleEventLog
	/// </summary>
	public class CycleEventLog
	{
		#region Private Variables

		private bool _valid;
		private string _eventLogData = "";


		#endregion

		#region Interface

		public bool IsValid { get { return _valid; } }


		/// <summary>
		/// Property EventLog_Data
		/// </summary>
		public string EventLogData
		{
			get { return _eventLogData; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				//preprocess the data
				//replace Windows-style line endings with Unix ones
				value = value.Replace("\r\n", '\n'.ToString(CultureInfo.InvariantCulture));
				//split the data into lines
				string[] lines = value.Split('\n');
				//create regular expression for checking the event syntax - it assumes the data already did not contain any \r
				Regex eventSyntaxRegex = new Regex("\\A[fF]\\d+;\\d+;", RegexOptions.Compiled | RegexOptions.Singleline);

				int lineCount = 0;
				System.Text.StringBuilder builder = new System.Text.StringBuilder();

				//check the syntax
				foreach (string line in lines)
				{
					lineCount++;

					//trim the line
					string toCheck = line.Trim();

					//check if the line is either empty or has correct syntax
					if (toCheck.Length > 0)
					{
						if (!eventSyntaxRegex.IsMatch(toCheck))
						{
							// The line number counts empty lines too, so it matches the line
							// position in the input.
							throw new SyntaxException(FormattableString.Invariant($"Invalid syntax at line {lineCount} : '{toCheck}'"));
						}
						// Lines are stored trimmed, each ending with '\n'. This trailing '\n' is
						// what GetEvent and GetSaveData rely on.
						builder.Append(toCheck);
						builder.Append('\n');
					}
				}

				//build the data
				_eventLogData = builder.ToString();

				//set the valid flag
				_valid = value.Length > 3;
			}
		}


		public CycleEventLog(string cycleStorageData)
		{
			if (cycleStorageData == null)
			{
				throw new ArgumentNullException("cycleStorageData");
			}

			//if first character is '2' and the second '\n' then it is new storage and we must strip the first two chars
			if ((cycleStorageData.Length >= 2) && (cycleStorageData[0] == '2') && (cycleStorageData[1] == '\n'))
			{
				string tempEventLog = cycleStorageData;
				//preprocess the event log
				//append the new line at the end if needed
				if (!tempEventLog.EndsWith('\n'.ToString(CultureInfo.InvariantCulture), StringComparison.Ordinal))
				{
					tempEventLog += "\n";
				}

				// The two header characters are dropped after the '\n' is appended. "2\nf1;1;"
				// becomes "f1;1;\n".
				_eventLogData = tempEventLog.Substring(2);
				_valid = true;
			}
		}

		/// <summary>
		/// Return the data to be saved to the cycle file (it adds the 'version suffix')
		/// </summary>
		/// <returns>The data to be saved to the cycle data stream</returns>
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
		public string GetSaveData()
		{
			System.Text.StringBuilder result = new System.Text.StringBuilder();
			result.Append('2');
			result.Append('\n');
			// This assumes _eventLogData ends in '\n'; the last character is removed without being
			// checked. When the data is empty, Substring throws.
			result.Append(_eventLogData.Substring(0, _eventLogData.Length - 1));  //remove trailing '\n' - there must be only one at the end of the file 

			return result.ToString();
		}


		/// <summary>
		/// Check if event of eventId exists
		/// </summary>
		/// <param name="eventId">The id of requested event</param>
		/// <param name="eventIndex">Index of the requested event - if the evetn appears multiple times use this parameter to detrmine instance of the event, the values start with 1 - e.g. the third flow injection has id 5 - the eventIndex would be 3) </param>
		/// <returns>True is the requested event appears in the event log</returns>
		[SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
		public bool EventExists(int eventId, int eventIndex = 1)
		{
			string eventString = GetEvent(eventId, eventIndex);
			return (eventString != null);
		}


		/// <summary>
		/// Return number of occurances of an event of specific id in the event log
		/// </summary>
		/// <param name="eventId">The id of requested event</param>
		/// <returns>Number of occurances of the event in the event log</returns>
		public int EventCount(int eventId)
		{
			if (!_valid)
			{
				return 0;
			}

			// The search pattern is ";id;", which is wrapped in separators so that id 1 does not
			// match ";10;". The time field is not preceded by ';', so the first field of a line
			// never matches. Any later field whose text equals the id will still be counted.
			string searchExpr = string.Format(CultureInfo.InvariantCulture, ";{0};", eventId);

			//find first event
			int foundIndex = _eventLogData.IndexOf(searchExpr, StringComparison.Ordinal);
			int counter = 0;

			//go through all appearences of the event
			while (foundIndex != -1)
			{
				counter++;

				// Searching from foundIndex + 1 lets matches overlap. ";5;5;" counts as two
				// occurrences of id 5.
				foundIndex = _eventLogData.IndexOf(searchExpr, foundIndex + 1, StringComparison.Ordinal);
			}

			return counter;
		}

		/// <summary>
		/// Get the time when the event log ocurred
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
		public double GetEventTime(int eventId, int eventIndex = 1)
		{
			//redirect the call to the implementation
			double result = InternalGetEventTime(eventId, eventIndex);

			//throw an exception if the event does not exist
			if (Double.IsNaN(result))
			{
				throw new RtfReportException(RtfReportExceptionType.CycleEventDoesNotExist);
			}

			return result;
		}


		/// <summary>
		/// Get the cycle event parameter
		/// </summary>
		/// <param name="eventId">The id of the event</param>
		/// <param name="eventIndex">Index of the requested event - if the evetn appears multiple times use this parameter to detrmine instance of the event, the values start with 1 - e.g. the third flow injection has id 5 - the eventIndex would be 3)</param>
		/// <param name="parameterId">Requested parameter - to retrieve the event time use '@' as the parameterId</param>
		/// <returns>String representation of the parameter value</returns>
		public string GetEventParameter(int eventId, int eventIndex, char parameterId)
		{
			//check if the requestion event time
			if (parameterId == '@')
			{
				double result = InternalGetEventTime(eventId, eventIndex);
				return !double.IsNaN(result) ? result.ToString(NumberFormatInfo.InvariantInfo) : null;
			}

			//get the event log
			string eventData = GetEvent(eventId, eventIndex);
			if (eventData == null)
			{
				return null;
			}

			//convert the parameter id to lowercase and search the data for the corresponding parameter
			parameterId = char.ToLower(parameterId, CultureInfo.InvariantCulture);
			string[] evtFields = eventData.Split(';');

			foreach (string item in evtFields)
			{
				// An empty field, such as from ";;" or a trailing ';', is skipped. Matching uses
				// only the first character of each field, and the rest of the field is the value.
				if (item.Length > 0 && char.ToLower(item[0], CultureInfo.InvariantCulture) == parameterId)
				{
					return item.Substring(1);
				}
			}

			throw new RtfReportException(RtfReportExceptionType.CycleEventParameterNotFound, new string[]{ eventId.ToString(CultureInfo.InvariantCulture), parameterId.ToString(CultureInfo.InvariantCulture) });
		}

		/// <summary>
		/// Get the cycle event parameter as Token
		/// </summary>
		/// <param name="eventId">The id of the event</param>
		/// <param name="eventIndex">Index of the requested event - if the evetn appears multiple times use this parameter to detrmine instance of the event, the values start with 1 - e.g. the third flow injection has id 5 - the eventIndex would be 3)</param>
		/// <param name="parameterId">Requested parameter - to retrieve the event time use '@' as the parameterId</param>
		/// <returns>Token holding the parameter value</returns>
		public Token GetEventParameterToken(int eventId, int eventIndex, char parameterId)
		{
			//check if the requestion event time
			if (parameterId == '@')
			{
				Token timeOfEvent = InternalGetEventTimeToken(eventId, eventIndex);

				// The number comes back as invariant text, so the '@' result matches
				// GetEventParameter.
				return timeOfEvent.IsError() ? timeOfEvent : new Token(timeOfEvent.GetNumber(null).ToString(NumberFormatInfo.InvariantInfo));
			}

			//get the event log
			string eventData = GetEvent(eventId, eventIndex);

			if (eventData == null)
			{
				// A missing event gives an NA token instead of null or an exception, unlike
				// GetEventParameter.
				Token noEventToken = Token.CreateNA("#NA");
				return noEventToken;
			}

			//convert the parameter id to lowercase and search the data for the corresponding parameter
			parameterId = char.ToLower(parameterId, CultureInfo.InvariantCulture);
			string[] evtFields = eventData.Split(';');

			foreach (string item in evtFields)
			{
				if (item.Length > 0 && char.ToLower(item[0], CultureInfo.InvariantCulture) == parameterId)
				{
					return new Token(item.Substring(1));
				}
			}

			Token tok = new Token(ExpressionEvaluatorExceptionType.EvaluationException, FormattableString.Invariant($"Could not find the parameter {parameterId} for the event {eventId}"));
			return tok;
		}

		/// <summary>
		/// Return all parameters for a specific cycle event
		/// </summary>
		/// <param name="eventId">The id of the event</param>
		/// <param name="eventIndex">Index of the requested event - if the evetn appears multiple times use this parameter to detrmine instance of the event, the values start with 1 - e.g. the third flow injection has id 5 - the eventIndex would be 3)</param>
		/// <returns>Array of string representing parameter names for the event</returns>
		public string[] GetEventParameters(int eventId, int eventIndex)
		{
			System.Text.StringBuilder builder = new System.Text.StringBuilder();

			string eventData = GetEvent(eventId, eventIndex);

			if (eventData == null)
			{
				throw new RtfReportException(RtfReportExceptionType.CycleEventDoesNotExist);
			}

			// The cycle time always comes first, so the result has one more entry than the event
			// has fields.
			builder.Append(CycleEventParameter.CycleTime.ToString());

			if (eventData.Length > 0)
			{
				string[] evtFields = eventData.Split(';');

				foreach (string item in evtFields)
				{
					
					builder.Append(',');

					// The first character of each field is looked up as a CycleEventParameter
					// value. Letters with no name are added as they are.
					if (Enum.IsDefined(typeof(CycleEventParameter), (short)item[0]))
					{
						builder.Append(System.Enum.GetName(typeof(CycleEventParameter), (short)item[0]));
					}
					else
					{
						builder.Append(item[0]);
					}
				}
			}

			// Splitting on ',' assumes no enum name or raw letter contains ','. A ',' parameter
			// letter would add an extra empty entry.
			return builder.ToString().Split(',');
		}
		#endregion

		#region Internal methods
		/// <summary>
		/// Return an event data
		/// </summary>
		/// <param name="eventId">The id of requested event</param>
		/// <param name="eventIndex">Index of the requested event - if the evetn appears multiple times use this parameter to detrmine instance of the event, the values start with 1 - e.g. the third flow injection has id 5 - the eventIndex would be 3</param>
		/// <returns>The requested event as string. Null if the event does not exist</returns>
		internal string GetEvent(int eventId, int eventIndex = 1)
		{
			if (!_valid)
			{
				return null;
			}

			string searchExpr = string.Format(CultureInfo.InvariantCulture, ";{0};", eventId);

			//find first event
			int foundIndex = _eventLogData.IndexOf(searchExpr, StringComparison.Ordinal);

			//go through all appearences of the event
			while (eventIndex > 1)
			{
				if (foundIndex == -1)
				{
					return null;
				}

				eventIndex--;
				// Each step searches from foundIndex + 1, so the same match is never counted
				// twice. eventIndex 1 takes the first match without entering the loop.
				foundIndex = _eventLogData.IndexOf(searchExpr, foundIndex + 1, StringComparison.Ordinal);
			}

			//if the index has a valid result then extract the event string
			if (foundIndex >= 0)
			{
				// The result starts after ";id;" and runs up to the next '\n'. For
				// "f2500;7;a1;b2\n" the event string is "a1;b2". A trailing '\n' is assumed to
				// exist; the setter and the constructor both make sure of this.
				foundIndex += searchExpr.Length;
				int lastIndex = _eventLogData.IndexOf('\n', foundIndex);
				return _eventLogData.Substring(foundIndex, lastIndex - foundIndex);
			}

			return null;
		}

		/// <summary>
		/// Return the time of an event in seconds
		/// </summary>
		/// <param name="eventId">The id of requested event</param>
		/// <param name="eventIndex">Index of the requested event - if the evetn appears multiple times use this parameter to detrmine instance of the event, the values start with 1 - e.g. the third flow injection has id 5 - the eventIndex would be 3)</param>
		/// <returns>Time of the event in second - returns NaN if the event does not exist</returns>
		internal double InternalGetEventTime(int eventId, int eventIndex = 1)
		{
			if (!_valid)
			{
				return double.NaN;
			}

			string searchExpr = string.Format(CultureInfo.InvariantCulture, ";{0};", eventId);

			//find first event - IndexOf will search for the exact eventId - e.g. for ";1;" search expression will not match e.g. "index;10;" in the eventLogData string
			int foundIndex = -1;
			do
			{
				// The do/while always finds at least one match. An eventIndex of 0 or less still
				// returns the first occurrence.
				foundIndex = _eventLogData.IndexOf(searchExpr, foundIndex + 1, StringComparison.Ordinal);

				if (foundIndex == -1)
				{
					return Double.NaN;
				}

				eventIndex--;
			} while (eventIndex > 0);

			//search backward for char 'f'
			//due to syntax checks ealier on we already know that there is going to be atleast one entry after the time stamp and so the IndexOf will always return a valid result, even if the '\n' is not found - and we know it will not be there as we know that the found string is not an event
			//strings can be up to 9 chars long ("f0000009;100;" - if the values are longer it will mess up the interpretation
			int minIndex = System.Math.Min(foundIndex, 9);
			// Only the 9 characters before the match are searched for the 'f' or 'F' that starts
			// the line. So a timestamp of up to 8 digits is read whole, and a longer one cannot be
			// found this way. Min keeps the search from running past the start of the string when
			// the match is near it. Max picks whichever case of the letter appears closest before
			// the match.
			int timeIndex = System.Math.Max(_eventLogData.LastIndexOf('F', foundIndex - 1, minIndex), _eventLogData.LastIndexOf("f", foundIndex - 1, minIndex, StringComparison.Ordinal));

			if (timeIndex == -1)
			{
				throw new RtfReportException(RtfReportExceptionType.CycleEventTimestampSyntax);
			}
			timeIndex += 1;

			//get string
			string timeString = _eventLogData.Substring(timeIndex, foundIndex - timeIndex);

			// Timestamps are stored as whole milliseconds. For "f2500;7;" with eventId 7, the time
			// string is "2500" and the result is 2.5 seconds.
			return (Int32.Parse(timeString, CultureInfo.InvariantCulture) / 1000.0);
		}


		/// <summary>
		/// Return the time of an event in seconds
		/// </summary>
		/// <param name="eventId">The id of requested event</param>
		/// <param name="eventIndex">Index of the requested event - if the evetn appears multiple times use this parameter to detrmine instance of the event, the values start with 1 - e.g. the third flow injection has id 5 - the eventIndex would be 3)</param>
		/// <returns>Time of the event in second - returns an error token if the event does not exist</returns>
		internal Token InternalGetEventTimeToken(int eventId, int eventIndex = 1)
		{
			if (!_valid)
			{
				return new Token(ExpressionEvaluatorExceptionType.EvaluationException, "Could not find cycle event time due to invalid log.");
			}

			string searchExpr = string.Format(CultureInfo.InvariantCulture, ";{0};", eventId);

			//find first event - IndexOf will search for the exact eventId - e.g. for ";1;" search expression will not match e.g. "index;10;" in the eventLogData string
			int foundIndex = -1;

			do
			{
				foundIndex = _eventLogData.IndexOf(searchExpr, foundIndex + 1, StringComparison.Ordinal);

				if (foundIndex == -1)
				{
					return new Token(ExpressionEvaluatorExceptionType.EvaluationException, FormattableString.Invariant($"Invalid cycle event index {eventIndex}."));
				}

				eventIndex--;
			} while (eventIndex > 0);


			//search backward for char 'f'
			//due to syntax checks ealier on we already know that there is going to be atleast one entry after the time stamp and so the IndexOf will always return a valid result, even if the '\n' is not found - and we know it will not be there as we know that the found string is not an event
			//strings can be up to 9 chars long ("f0000009;100;" - if the values are longer it will mess up the interpretation
			int maxIndex = Math.Min(foundIndex, 9);
			// Same bounded backward search as in InternalGetEventTime: at most 9 characters before
			// the match. Both cases of 'f' are tried, and the nearer one wins.
			int timeIndex = Math.Max(_eventLogData.LastIndexOf('F', foundIndex - 1, maxIndex), _eventLogData.LastIndexOf("f", foundIndex - 1, maxIndex, StringComparison.Ordinal));

			if (timeIndex == -1)
			{
				throw new RtfReportException(RtfReportExceptionType.CycleEventTimestampSyntax);
			}
			timeIndex += 1;

			//get string
			string timeString = _eventLogData.Substring(timeIndex, foundIndex - timeIndex);


			// Milliseconds are turned into seconds, so "f2500" gives a number token of 2.5.
			return new Token(int.Parse(timeString, CultureInfo.InvariantCulture) / 1000.0);
		}


		#endregion
	}
}
