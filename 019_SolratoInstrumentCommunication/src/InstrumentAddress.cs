/*
 * Turns a connection string into a normalized instrument address of one of three kinds: TCP/IP,
 * USB or serial. The constructors, Parse and TryParse all run the same parser. It first strips an
 * optional "S\" or "S/" prefix, which turns on UseCommunicationService, then tries an IP address,
 * then a "USB" name, then a "COM" name. Type, normalized name and port number form the identity
 * used by Equals and GetHashCode. ToString writes a form the parser reads back.
 */
using System;
using System.Text;
using System.Net;
using System.Globalization;
using System.Runtime.Serialization;

namespace Solrato.InstrumentCommunication
{
	[DataContract]
	public class InstrumentAddress : ICloneable
	{
		#region Constants
		public const int DefaultNetworkPortNumber = 1986;
		public const int DefaultBaudRate = 115200;
		#endregion

		#region Static properties
		/// <summary>
		/// With no port given, the parser takes the simulator port from Settings when it is
		/// positive, and otherwise keeps 1986.
		/// </summary>
		public static readonly InstrumentAddress Simulator = new InstrumentAddress("127.0.0.1");
		/// <summary>
		/// Parses to port number 0, since USB port numbers are stored one lower than the number in
		/// the name.
		/// </summary>
		public static readonly InstrumentAddress USB = new InstrumentAddress("USB1:");
		public static InstrumentAddress SimulatorOnPort(int portNumber)
		{
			return new InstrumentAddress("127.0.0.1:" + portNumber);
		}
		#endregion

		#region Properties
		[DataMember]
		public PortType Type { get { return _type; } private set { _type = value; } }
		[DataMember]
		public string PortNameOrIPAddress { get { return _portNameOrIPAddress; } private set { _portNameOrIPAddress = value; } }
		[DataMember]
		internal int PortNumber { get { return _portNumber; } private set { _portNumber = value; } }
		[DataMember]
		internal int BaudRate { get { return _baudRate; } private set { _baudRate = value; } }
		[DataMember]
		public bool UseCommunicationService { get { return _useCommunicationService; } private set { _useCommunicationService = value; } }
		[DataMember]
		public string Description { get { return _description; } private set { _description = value; } }
		#endregion

		#region Static methods
		/// <summary>
		/// On failure the partly filled object is dropped, null is returned and the failure reason
		/// is discarded.
		/// </summary>
		public static bool TryParse(string portNameOrIPAddress, out InstrumentAddress returnedAddress)
		{
			returnedAddress = new InstrumentAddress();
			InstrumentCommunicationExitCodes failureReason;
			if (returnedAddress.TryParseAndSetupObject(portNameOrIPAddress, out failureReason))
			{
				return true;
			}
			returnedAddress = null;
			return false;
		}
		public static InstrumentAddress Parse(string portNameOrIPAddress)
		{
			var instrumentAddress = new InstrumentAddress();
			InstrumentCommunicationExitCodes failureReason;
			if (!instrumentAddress.TryParseAndSetupObject(portNameOrIPAddress, out failureReason))
			{
				throw new InstrumentCommunicationException(failureReason, portNameOrIPAddress);
			}
			return instrumentAddress;
		}
		#endregion

		#region Nested types
		public enum PortType
		{
			TCPIP,
			USB,
			Serial
		}
		#endregion

		#region Members
		private PortType _type;
		private string _portNameOrIPAddress;
		/// <summary>
		/// Kept when the address gives no port and the configured one is not positive.
		/// </summary>
		private int _portNumber = DefaultNetworkPortNumber;
		private int _baudRate = DefaultBaudRate;
		private bool _useCommunicationService;
		private string _description;
		#endregion

		#region Constructors/repositories
		private InstrumentAddress() {} // Used by Parse and TryParse.
		public InstrumentAddress(string portNameOrIPAddress, string description) : this(portNameOrIPAddress, false, description) { }
		/// <summary>
		/// Description and the service flag are set before parsing, so an "S\" or "S/" prefix can
		/// still turn the flag on but never off.
		/// </summary>
		public InstrumentAddress(string portNameOrIPAddress, bool useCommunicationService, string description)
		{
			_description = description;
			_useCommunicationService = useCommunicationService;
			InstrumentCommunicationExitCodes failureReason;
			if (!TryParseAndSetupObject(portNameOrIPAddress, out failureReason))
			{
				throw new InstrumentCommunicationException(failureReason, portNameOrIPAddress);
			}
		}
		public InstrumentAddress(string portNameOrIPAddress) : this(portNameOrIPAddress, false, "") { }
		#endregion

		/// <summary>
		/// Expects a TCPIP address; for a USB or COM name IPAddress.Parse throws a FormatException.
		/// </summary>
		public IPEndPoint CreateIPEndPoint()
		{
			return new IPEndPoint(IPAddress.Parse(_portNameOrIPAddress), _portNumber);
		}
		#region Overridden operators
		public override string ToString()
		{
			if (_type == PortType.TCPIP)
			{
				var sb = new StringBuilder(_portNameOrIPAddress);
				sb.Append(":");
				sb.Append(_portNumber);
				return sb.ToString();
			}
			return _portNameOrIPAddress;
		}

		private bool TryParseAndSetupObject(string portNameOrIPAddress, out InstrumentCommunicationExitCodes returnedFailureReason)
		{
			returnedFailureReason = InstrumentCommunicationExitCodes.None;
	
			if (portNameOrIPAddress.StartsWith("S\\", StringComparison.InvariantCultureIgnoreCase)
				|| portNameOrIPAddress.StartsWith("S/", StringComparison.InvariantCultureIgnoreCase))
			{
				UseCommunicationService = true;
				portNameOrIPAddress = portNameOrIPAddress.Substring(2);
			}
			// Check if this is an IP-address
			int count;
			var addressStringPart = portNameOrIPAddress;
			var portSeparatorPosition = portNameOrIPAddress.IndexOf(':');
			if (portSeparatorPosition != -1)
            {
				addressStringPart = portNameOrIPAddress.Substring(0, portSeparatorPosition);
            }

            if (IPAddress.TryParse(addressStringPart, out IPAddress ipAddress))
            {
				Type = PortType.TCPIP;
				// Stores the address as IPAddress formats it rather than as typed.
				PortNameOrIPAddress = ipAddress.ToString();

                if (portSeparatorPosition != -1)
                {
					if (!int.TryParse(portNameOrIPAddress.Substring(portSeparatorPosition + 1), out count))
					{
						returnedFailureReason = InstrumentCommunicationExitCodes.InvalidInstrumentAddressOrPortName;
						return false;
					}
					PortNumber = count;
				}
				else
				{
					count = portNameOrIPAddress.Equals("127.0.0.1") ?
						global::Solrato.InstrumentCommunication.Settings.Default.Simulator.Port :
						global::Solrato.InstrumentCommunication.Settings.Default.Communication.NetPort;
					if (count > 0)
                    {
						PortNumber = count;
                    }
				}
				return true;
			}
			if (portNameOrIPAddress.StartsWith("USB", StringComparison.InvariantCultureIgnoreCase))
			{
				Type = PortType.USB;

				// The IP-port part is simulated as the USB-port number.
				portNameOrIPAddress = portNameOrIPAddress.Substring(3);
				// There can be a trailing : that we skip.
				if (portNameOrIPAddress.EndsWith(":"))
                {
					portNameOrIPAddress = portNameOrIPAddress.Substring(0, (portNameOrIPAddress.Length - 1));
				}

				// Accepts "USB2" and "usb2:" alike and stores both as "USB2:" with port number 1.
				// Zero, negative or non-numeric numbers fail with InvalidUSBPortName.
				if (int.TryParse(portNameOrIPAddress, out count) && (count >= 1))
				{
					PortNameOrIPAddress = string.Format("USB{0}:", count);
					PortNumber = count - 1;
					return true;
				}
				returnedFailureReason = InstrumentCommunicationExitCodes.InvalidUSBPortName;
				return false;
			}
			else if (portNameOrIPAddress.StartsWith("COM", StringComparison.OrdinalIgnoreCase))
			{
				Type = PortType.Serial;

				// Format for serial communications: COMn:x where n is the port number and x is the baud rate (defaults to 115200)
				portNameOrIPAddress = portNameOrIPAddress.Substring(3);	// Remove COM part.
				// Splits at most once, so "COM3:9600" gives port text "3" and baud text "9600".
				var fields = portNameOrIPAddress.Split(new [] { ':' }, 2, StringSplitOptions.RemoveEmptyEntries);
				portNameOrIPAddress = (fields.Length > 0) ? fields[0] : "";
				var baudRateString = (fields.Length > 1) ? fields[1].Trim() : "";

				// The baud rate is checked before the port, so a bad baud reports InvalidBaudRate
				// even when the port is also bad. An empty baud keeps 115200.
				if (!string.IsNullOrWhiteSpace(baudRateString))
				{
					if (!int.TryParse(baudRateString, out var baudrate))
					{
						returnedFailureReason = InstrumentCommunicationExitCodes.InvalidBaudRate;
						return false;
					}
					BaudRate = baudrate;
				}

				// A "*" port is stored as "COM*:" plus any baud text, with port number -1.
				if (portNameOrIPAddress.Equals("*", StringComparison.OrdinalIgnoreCase))
				{
					PortNameOrIPAddress = ("COM*:" + baudRateString);
					PortNumber = -1;
					return true;
				}

				if (int.TryParse(portNameOrIPAddress, out count) && (count >= 1))
				{
					// The baud text stays in the name, so "COM3:9600" and "COM3:" are different
					// addresses to Equals.
					PortNameOrIPAddress = string.Format(CultureInfo.InvariantCulture, "COM{0}:", count) + baudRateString;
					PortNumber = count;
					return true;
				}
				returnedFailureReason = InstrumentCommunicationExitCodes.InvalidComPortName;
				return false;
			}
			returnedFailureReason = InstrumentCommunicationExitCodes.InvalidInstrumentAddressOrPortName;
			return false;
		}
		public override int GetHashCode()
		{
			// Uses the same three fields as Equals. Baud rate, service flag and description are
			// left out, though a serial baud rate still counts through the name.
			return _type.GetHashCode() ^ _portNameOrIPAddress.GetHashCode() ^ _portNumber.GetHashCode();
		}
		public override bool Equals(object obj)
		{
			if (obj is InstrumentAddress that)
			{
				return (_type == that._type && _portNameOrIPAddress == that._portNameOrIPAddress && _portNumber == that._portNumber);
			}
			return base.Equals(obj);
		}
		#endregion

		public InstrumentAddress Clone()
		{
			// Re-parses the stored normalized name, then copies the parsed fields over. This keeps
			// the clone matching even where re-parsing would differ, such as a TCP port taken from
			// settings.
			var clone = new InstrumentAddress(_portNameOrIPAddress, _useCommunicationService, _description);
			clone._portNumber = _portNumber;
			clone._type = _type;
			clone._baudRate = _baudRate;
			clone._useCommunicationService = _useCommunicationService;
			return clone;
		}

		#region ICloneable Members

		object ICloneable.Clone()
		{
			return Clone();
		}

		#endregion
	}
}
