using System.Runtime.Serialization;
using System.Text;

namespace Solrato.InstrumentCommunication
{
   /// <summary>
   /// Contains different settings used for the communication to and from the instrument.
   /// </summary>
   [DataContract]
   public class CommunicationSettings
   {
      /// <summary>
      /// Backing field for ConnectionTimeout, 20000 ms by default; it is never 0, because the
      /// setter maps 0 to uint.MaxValue.
      /// </summary>
      uint _connectionTimeout = 20000;


      /// <summary>
      /// The time in milliseconds to wait for a response from the instrument after sending a command,
      /// by default 20 seconds (PC-side watchdog, verifying that the instrument is still running within a reasonable time after receiving the command).
      /// A value of 0 is stored as 0xffffffff.
      /// You can set <see cref="DisableTimeoutsIfInstrumentIsDebugged"/> to override this for the given instrument connection.
      /// </summary>
      [DataMember(IsRequired = false)]
      public uint ConnectionTimeout
      {
         get
         {
            return _connectionTimeout;
         }
         set
         {
            // Zero would mean an immediate timeout, so it is turned into uint.MaxValue (4294967295
            // ms, about 49.7 days), which acts as "no practical limit".
            if (value == 0)
            {
               value = uint.MaxValue;
            }
            _connectionTimeout = value;
         }
      }


      /// <summary>
      /// Starts at uint.MaxValue, so the instrument-side watchdog is effectively off unless a
      /// caller sets it.
      /// </summary>
      uint _instrumentSideConnectionTimeout = uint.MaxValue;

      /// <summary>
      /// The maximum amount of time in milliseconds allowed to elapse between receiving commands.
      /// If the time elapses the instrument is assumed to be powered off or disconnected.
      /// By default this is 0xffffffff, which is 49 days.
      /// A value of 0 is stored as 0xffffffff.
      /// You can set <see cref="DisableTimeoutsIfInstrumentIsDebugged"/> to override this for the given instrument connection.
      /// </summary>
      [DataMember(IsRequired = false)]
      public uint InstrumentSideConnectionTimeout
      {
         get
         {
            return _instrumentSideConnectionTimeout;
         }
         set
         {
            // Same rule as ConnectionTimeout: 0 is stored as uint.MaxValue, so reading the
            // property back after setting 0 gives 4294967295, not 0.
            if (value == 0)
            {
               value = uint.MaxValue;
            }
            _instrumentSideConnectionTimeout = value;
         }
      }


      /// <summary>
      /// Disables the <see cref="ConnectionTimeout"/> and  <see cref="InstrumentSideConnectionTimeout"/> 
      /// if the instrument is going to be debugged, default is true.
      /// </summary>
      [DataMember(IsRequired = false)]
      public bool DisableTimeoutsIfInstrumentIsDebugged = true;


      /// <summary>
      /// If the client shall try to reconnect if the connection to the managed instrument is broken, default is true.
      /// </summary>
      [DataMember(IsRequired = false)]
      public bool AllowReconnect = true;


      /// <summary>
      /// TCP port for network connections; the initializer and SetDefaults both use 1986, so a
      /// change must be made in both places.
      /// </summary>
      [DataMember(IsRequired = false)]
      public int NetPort { get; set; } = 1986;


      [DataMember(IsRequired = false)]
      public bool OutputPooling { get; set; } = true;

      /// <summary>
      /// Transport-specific intervals and timeouts in milliseconds. They have no initializers, and
      /// SetDefaults fills them in both on construction and before deserialization.
      /// </summary>
      [DataMember(IsRequired = false)]
      public int UsbSendPollInterval { get; set; }


      [DataMember(IsRequired = false)]
      public int UsbReceiveTimeout { get; set; }


      [DataMember(IsRequired = false)]
      public int UsbSendTimeout { get; set; }


      [DataMember(IsRequired = false)]
      public int NetSendPollInterval { get; set; }


      [DataMember(IsRequired = false)]
      public int NetReceiveTimeout { get; set; }


      [DataMember(IsRequired = false)]
      public int NetSendTimeout { get; set; }


      [DataMember(IsRequired = false)]
      public int SerialSendPollInterval { get; set; }


      [DataMember(IsRequired = false)]
      public int SerialReceiveTimeout { get; set; }


      [DataMember(IsRequired = false)]
      public int SerialSendTimeout { get; set; }


      /// <summary> 
      /// Defaults
      /// </summary>
      public CommunicationSettings()
      {
         // The per-transport values get their defaults here rather than through field
         // initializers, so that the same code also serves the deserialization path.
         SetDefaults();
      }

      /// <summary>
      /// Restore default settings when deserializing.
      /// </summary>
      /// <param name="context"></param>
      [OnDeserializing]
      void OnDeserializing(StreamingContext context)
      {
         // DataContractSerializer does not run constructors or field initializers. Without this
         // call, members missing from the stream would stay 0 or false instead of taking their
         // defaults.
         SetDefaults();
      }

      /// <summary>
      /// Assigns the transport defaults. Network receive and send timeouts are -1, the other
      /// timeouts are positive milliseconds. Both the constructor and OnDeserializing call it.
      /// </summary>
      void SetDefaults()
      {
         _connectionTimeout = 20000;
         _instrumentSideConnectionTimeout = uint.MaxValue;
         DisableTimeoutsIfInstrumentIsDebugged = true;
         AllowReconnect = true;

         UsbSendPollInterval = 2000;
         UsbReceiveTimeout = 7500;
         UsbSendTimeout = 2000;

         NetSendPollInterval = 3000;
         NetReceiveTimeout = -1;
         NetSendTimeout = -1;
         NetPort = 1986;

         SerialSendPollInterval = 3000;
         SerialReceiveTimeout = 15000;
         SerialSendTimeout = 3000;

         OutputPooling = true;
      }


      /// <summary>
      /// Converts the object to a readable multi-lined string.
      /// </summary>
      /// <returns></returns>
      public override string ToString()
      {
         // One "Name=value" line per setting, each ending in CRLF. The invariant culture keeps
         // numbers and booleans formatted the same way on every machine.
         var result = new StringBuilder();
         result.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "DisableTimeoutsIfInstrumentIsDebugged={0}\r\n", DisableTimeoutsIfInstrumentIsDebugged);
         result.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "ConnectionTimeout={0}\r\n", ConnectionTimeout);
         result.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "InstrumentSideConnectionTimeout={0}\r\n", InstrumentSideConnectionTimeout);
         result.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "AllowReconnect={0}\r\n", AllowReconnect);

         result.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "UsbSendPollInterval={0}\r\n", UsbSendPollInterval);
         result.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "UsbReceiveTimeout={0}\r\n", UsbReceiveTimeout);
         result.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "UsbSendTimeout={0}\r\n", UsbSendTimeout);

         result.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "NetSendPollInterval={0}\r\n", NetSendPollInterval);
         result.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "NetReceiveTimeout={0}\r\n", NetReceiveTimeout);
         result.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "NetSendTimeout={0}\r\n", NetSendTimeout);
         result.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "NetPort={0}\r\n", NetPort);

         result.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "SerialSendPollInterval={0}\r\n", SerialSendPollInterval);
         result.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "SerialReceiveTimeout={0}\r\n", SerialReceiveTimeout);
         result.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "SerialSendTimeout={0}\r\n", SerialSendTimeout);

         result.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "OutputPooling={0}\r\n", OutputPooling);
         return result.ToString();
      }
   }
}
