/*
 * Wraps one instrument's WinUSB interface. A device path is found through SetupAPI by interface
 * GUID and index, opened with CreateFile, and bound to WinUSB, and the bulk and interrupt endpoint
 * addresses of alternate setting 0 are recorded. Reads and writes are synchronous transfers on
 * those endpoints, with the caller's array pinned for the length of each call; Try methods report
 * failure through an out exception, and the other methods throw. Pipe policy, flush, abort and
 * reset calls first map a UsbPipeType to a recorded endpoint. The file handle, WinUSB interface
 * handle and four pipe IDs are shared state, and a successful TryOpen must come before any
 * transfer. Close or Dispose release both handles and clear the pipe IDs, after which TryOpen can
 * be called again.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using System.Security.Permissions;
using System.Threading;

namespace Solrato.InstrumentCommunication.Communication
{
	/// <summary>
	/// Holds two native resources, a file handle and a WinUSB interface handle. Both are released
	/// by Close, which runs from Dispose or from the finalizer.
	/// </summary>
	public class WinUsbDevice : IDisposable
	{
		#region Dll Imports

		[DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
		internal static extern IntPtr CreateFile(
			String lpFileName,
			uint dwDesiredAccess,
			int dwShareMode,
			IntPtr lpSecurityAttributes,
			int dwCreationDisposition,
			int dwFlagsAndAttributes,
			int hTemplateFile);

		[DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Auto)]
		internal static extern IntPtr SetupDiGetClassDevs(
			ref Guid ClassGuid,
			IntPtr Enumerator,
			IntPtr hwndParent,
			int Flags);

		[DllImport("setupapi.dll", SetLastError = true)]
		internal static extern Boolean SetupDiEnumDeviceInterfaces(
			IntPtr DeviceInfoSet,
			IntPtr DeviceInfoData,
			ref Guid InterfaceClassGuid,
			int MemberIndex,
			ref SP_DEVICE_INTERFACE_DATA DeviceInterfaceData);

		[DllImport("setupapi.dll", SetLastError = true)]
		internal static extern Int32 SetupDiDestroyDeviceInfoList(
			IntPtr DeviceInfoSet);

		[DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Auto)]
		internal static extern Boolean SetupDiGetDeviceInterfaceDetail(
			IntPtr DeviceInfoSet,
			ref SP_DEVICE_INTERFACE_DATA DeviceInterfaceData,
			IntPtr DeviceInterfaceDetailData,
			int DeviceInterfaceDetailDataSize,
			ref int RequiredSize,
			IntPtr DeviceInfoData);

		/// <summary>
		/// The setup packet is passed by value as the 8-byte packed WINUSB_SETUP_PACKET.
		/// </summary>
		[DllImport("winusb.dll", SetLastError = true)]
		internal static extern bool WinUsb_ControlTransfer(
			IntPtr InterfaceHandle,
			WINUSB_SETUP_PACKET SetupPacket,
			byte[] Buffer,
			UInt32 BufferLength,
			ref UInt32 LengthTransferred,
			IntPtr Overlapped);

		[DllImport("winusb.dll", SetLastError = true)]
		internal static extern bool WinUsb_Free(
			IntPtr InterfaceHandle);

		[DllImport("winusb.dll", SetLastError = true)]
		internal static extern bool WinUsb_Initialize(
			SafeFileHandle DeviceHandle,
			ref IntPtr InterfaceHandle);

		[DllImport("winusb.dll", SetLastError = true)]
		internal static extern bool WinUsb_QueryDeviceInformation(
			IntPtr InterfaceHandle,
			UInt32 InformationType,
			ref UInt32 BufferLength,
			ref byte Buffer);

		[DllImport("winusb.dll", SetLastError = true)]
		internal static extern bool WinUsb_QueryInterfaceSettings(
			IntPtr InterfaceHandle,
			byte AlternateInterfaceNumber,
			out USB_INTERFACE_DESCRIPTOR UsbAltInterfaceDescriptor);

		[DllImport("winusb.dll", SetLastError = true)]
		internal static extern bool WinUsb_QueryPipe(
			IntPtr InterfaceHandle,
			byte AlternateInterfaceNumber,
			byte PipeIndex,
			out WINUSB_PIPE_INFORMATION PipeInformation);

		/// <summary>
		/// The buffer is a raw pointer, so callers must pin the managed array for the whole call,
		/// as TryRead and ReadInterruptPipe do.
		/// </summary>
		[DllImport("winusb.dll", SetLastError = true)]
		internal static extern bool WinUsb_ReadPipe(
			IntPtr InterfaceHandle,
			byte PipeID,
			IntPtr bufferPointer,
			UInt32 BufferLength,
			ref UInt32 LengthTransferred,
			IntPtr Overlapped);

		[DllImport("winusb.dll", SetLastError = true)]
		internal static extern bool WinUsb_WritePipe(
			IntPtr InterfaceHandle,
			byte PipeID,
			IntPtr bufferPointer,
			UInt32 BufferLength,
			ref UInt32 LengthTransferred,
			IntPtr Overlapped);

		[DllImport("winusb.dll", SetLastError = true)]
		internal static extern bool WinUsb_GetOverlappedResult(
			IntPtr InterfaceHandle,
			IntPtr Overlapped,
			out UInt32 LengthTransferred,
			bool wait);

		[DllImport("winusb.dll", SetLastError = true)]
		internal static extern bool WinUsb_ResetPipe(
			IntPtr InterfaceHandle,
			byte pipeID);

		[DllImport("winusb.dll", SetLastError = true)]
		internal static extern bool WinUsb_SetPipePolicy(
			IntPtr InterfaceHandle,
			byte PipeID,
			UInt32 PolicyType,
			UInt32 ValueLength,
			ref UInt32 Value);
		/// <summary>
		/// Binds to the same native WinUsb_SetPipePolicy entry point but passes a one-byte value,
		/// which the boolean pipe policies use.
		/// </summary>
		[DllImport("winusb.dll", SetLastError = true, EntryPoint="WinUsb_SetPipePolicy")]
		internal static extern bool WinUsb_SetPipePolicyByte(
			IntPtr InterfaceHandle,
			byte PipeID,
			UInt32 PolicyType,
			UInt32 ValueLength,
			ref byte Value);

		[DllImport("winusb.dll", SetLastError = true)]
		internal static extern bool WinUsb_GetPipePolicy(
			IntPtr InterfaceHandle,
			byte PipeID,
			UInt32 PolicyType,
			ref UInt32 ValueLength,
			ref UInt32 Value);


		[DllImport("winusb.dll", SetLastError = true)]
		internal static extern bool WinUsb_SetPowerPolicy(
			IntPtr InterfaceHandle,
			UInt32 PolicyType,
			UInt32 ValueLength,
			ref UInt32 Value);
		/// <summary>
		/// Same native entry point as WinUsb_SetPowerPolicy, used for one-byte power policies such
		/// as AUTO_SUSPEND.
		/// </summary>
		[DllImport("winusb.dll", SetLastError = true, EntryPoint="WinUsb_SetPowerPolicy")]
		internal static extern bool WinUsb_SetPowerPolicyByte(
			IntPtr InterfaceHandle,
			UInt32 PolicyType,
			UInt32 ValueLength,
			ref byte Value);

		[DllImport("winusb.dll", SetLastError = true)]
		internal static extern bool WinUsb_GetPowerPolicy(
			IntPtr InterfaceHandle,
			UInt32 PolicyType,
			ref UInt32 ValueLength,
			out UInt32 Value);
		/// <summary>
		/// One-byte read variant of WinUsb_GetPowerPolicy, used by the EnableAutoSuspendPowerPolicy
		/// getter.
		/// </summary>
		[DllImport("winusb.dll", SetLastError = true, EntryPoint="WinUsb_GetPowerPolicy")]
		internal static extern bool WinUsb_GetPowerPolicyByte(
			IntPtr InterfaceHandle,
			UInt32 PolicyType,
			ref UInt32 ValueLength,
			out byte Value);

		[DllImport("winusb.dll", SetLastError = true)]
		internal static extern bool WinUsb_AbortPipe(
			IntPtr InterfaceHandle,
			byte PipeID);

		[DllImport("winusb.dll", SetLastError = true)]
		internal static extern bool WinUsb_FlushPipe(
			IntPtr InterfaceHandle,
			byte PipeID);
		#endregion

		#region structs and enums
		//*************************************************************************
		// Enumerations
		//*************************************************************************
		internal enum USBD_PIPE_TYPE
		{
			UsbdPipeTypeControl,
			UsbdPipeTypeIsochronous,
			UsbdPipeTypeBulk,
			UsbdPipeTypeInterrupt
		}
		internal enum USB_DEVICE_SPEED
		{
			UsbLowSpeed = 0x01,
			UsbFullSpeed = 0x02,
			UsbHighSpeed = 0x03
		}
		/// <summary>
		/// These bits are ORed into a setup packet's RequestType: direction in bit 7, type in bits
		/// 5–6, recipient in the low bits. For example, 0x80 | 0x20 | 0x01 gives 0xA1, a
		/// device-to-host class request to an interface.
		/// </summary>
		internal const byte USB_REQUEST_DEVICE_TO_HOST		= 0x80;
		internal const byte USB_REQUEST_HOST_TO_DEVICE		= 0x00;
		internal const byte USB_REQUEST_STANDARD			= 0x00;
		internal const byte USB_REQUEST_CLASS				= 0x20;
		internal const byte USB_REQUEST_VENDOR				= 0x40;
		internal const byte USB_REQUEST_RESERVED			= 0x60;
		internal const byte USB_REQUEST_FOR_DEVICE			= 0x00;
		internal const byte USB_REQUEST_FOR_INTERFACE		= 0x01;
		internal const byte USB_REQUEST_FOR_ENDPOINT		= 0x02;
		internal const byte USB_REQUEST_FOR_OTHER			= 0x03;

		/// <summary>
		/// Communications-class request codes for the Request field of a WINUSB_SETUP_PACKET.
		/// </summary>
		internal const byte USB_COMM_SEND_ENCAPSULATED_COMMAND	= 0x00;
		internal const byte USB_COMM_GET_ENCAPSULATED_RESPONSE	= 0x01;
		internal const byte USB_COMM_SET_COMM_FEATURE			= 0x02;
		internal const byte USB_COMM_GET_COMM_FEATURE			= 0x03;
		internal const byte USB_COMM_CLEAR_COMM_FEATURE			= 0x04;
		internal const byte USB_COMM_SET_LINE_CODING			= 0x20;
		internal const byte USB_COMM_GET_LINE_CODING			= 0x21;
		internal const byte USB_COMM_SET_CONTROL_LINE_STATE		= 0x22;
		internal const byte USB_COMM_SEND_BREAK					= 0x23;

		/// <summary>
		/// Values for the CharFormat field of USB_COMM_LINE_CODING; the parity values below go in
		/// ParityType.
		/// </summary>
		internal const ushort USB_COMM_STOPBITS_10		= 0;
		internal const ushort USB_COMM_STOPBITS_15		= 1;
		internal const ushort USB_COMM_STOPBITS_20		= 2;

		internal const ushort USB_COMM_PARITY_NONE		= 0;
		internal const ushort USB_COMM_PARITY_ODD		= 1;
		internal const ushort USB_COMM_PARITY_EVEN		= 2;
		internal const ushort USB_COMM_PARITY_MARK		= 3;
		internal const ushort USB_COMM_PARITY_SPACE		= 4;
		
		#region USB Serial State
		/// <summary>
		/// Notification codes, then single-bit masks read from SerialState in
		/// USB_COMM_SERIAL_STATUS. The masks can be tested together, for example 0x0001 | 0x0002 =
		/// 0x0003.
		/// </summary>
		internal const ushort USB_COMM_NETWORK_CONNECTION		= 0x00;
		internal const ushort USB_COMM_RESPONSE_AVAILABLE		= 0x01;
		internal const ushort USB_COMM_SERIAL_STATE				= 0x20;
		internal const ushort USB_COMM_DCD						= 0x0001;
		internal const ushort USB_COMM_DSR						= 0x0002;
		internal const ushort USB_COMM_BREAK					= 0x0004;
		internal const ushort USB_COMM_RING						= 0x0008;
		internal const ushort USB_COMM_FRAMING_ERROR			= 0x0010;
		internal const ushort USB_COMM_PARITY_ERROR				= 0x0020;
		internal const ushort USB_COMM_OVERRUN					= 0x0040;
		#endregion
		#region Control Line State
		/// <summary>
		/// Bits for the Value of a set-control-line-state request; setting both gives 0x0003.
		/// </summary>
		internal const ushort USB_COMM_DTR					= 0x0001;
		internal const ushort USB_COMM_RTS					= 0x0002;
		#endregion

		/// <summary>
		/// Pack = 1 keeps the layout at exactly 8 bytes (1 + 1 + 2 + 2 + 2), matching the USB setup
		/// packet the driver expects.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal struct WINUSB_SETUP_PACKET
		{
			internal byte RequestType;
			internal byte Request;
			internal ushort Value;
			internal ushort Index;
			internal ushort Length;
		};

		/// <summary>
		/// Filled by WinUsb_QueryInterfaceSettings. Of its fields, only bNumEndpoints is read here,
		/// as the bound of the endpoint loop.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		internal struct USB_INTERFACE_DESCRIPTOR
		{
			internal byte bLength;
			internal byte bDescriptorType;
			internal byte bInterfaceNumber;
			internal byte bAlternateSetting;
			internal byte bNumEndpoints;
			internal byte bInterfaceClass;
			internal byte bInterfaceSubClass;
			internal byte bInterfaceProtocol;
			internal byte iInterface;
		};

		/// <summary>
		/// Filled by WinUsb_QueryPipe. PipeId is the endpoint address, whose bit 7 gives the
		/// direction.
		/// </summary>
		internal struct WINUSB_PIPE_INFORMATION
		{
			internal USBD_PIPE_TYPE PipeType;
			internal byte PipeId;
			internal ushort MaximumPacketSize;
			internal byte Interval;
		};

		/// <summary>
		/// cbSize must be set to the marshalled size before enumeration. That is 28 bytes in a
		/// 32-bit process and 32 in a 64-bit one, because the trailing pointer is 8-byte aligned.
		/// </summary>
		internal struct SP_DEVICE_INTERFACE_DATA
		{
			internal int cbSize;
			internal Guid InterfaceClassGuid;
			internal int Flags;
			internal IntPtr Reserved;
		};

		/// <summary>
		/// Together these flags limit SetupDiGetClassDevs to devices currently present that expose
		/// the given interface class.
		/// </summary>
		internal const int DIGCF_PRESENT = 0x02;
		internal const int DIGCF_DEVICEINTERFACE = 0x10;
		internal const int ERROR_IO_PENDING = 997;

		/// <summary>
		/// Packed to 7 bytes (4 + 1 + 1 + 1) to match the line coding data block.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal struct USB_COMM_LINE_CODING
		{
			internal uint DTERate;
			internal byte CharFormat;
			internal byte ParityType;
			internal byte DataBits;
		};

		internal struct USB_COMM_SERIAL_STATUS
		{
			internal byte RequestType;
			internal byte Notification;
			internal ushort Value;
			internal ushort Index;
			internal ushort Length;
			internal ushort SerialState;
		};
		#endregion

		#region GUIDs
		/// <summary>
		/// TryOpen looks up InstrumentInterfaceGuidSigned first and falls back to this GUID only if
		/// no device is found under it.
		/// </summary>
		public readonly static Guid InstrumentInterfaceGuid2010 = new Guid(0xB35924D6,0x3E16,0x4A9E,0x97,0x82,0x55,0x24,0xA4,0xB7,0x9B,0xAC);

		public readonly static Guid InstrumentInterfaceGuidSigned = new Guid(0xD7742F97,0x17B5,0x4A36,0xA9,0xDC,0x3F,0xF6,0xBC,0x88,0xE5,0xAE);
		#endregion

		/// <summary>
		/// Set only once a device path has been found, so it records which of the two GUIDs
		/// matched.
		/// </summary>
		public Guid InterfaceGuid { get; private set; }

		/// <summary>
		/// IntPtr.Zero means no WinUSB interface is bound. InitializeDeviceInfo and Close free it
		/// only when it is non-zero.
		/// </summary>
		private IntPtr myInterfaceHandle = IntPtr.Zero;

		private SafeFileHandle myDeviceHandle;

		private USB_DEVICE_SPEED mySpeed;

		/// <summary>
		/// Marks an endpoint the device did not report. TranslatePipeTypeToPipeId throws
		/// UsbPipeIdNotAvailable when it finds this value.
		/// </summary>
		private const Byte InvalidPipeId = 0xff;

		private byte bulkInPipe = InvalidPipeId;
		private byte bulkOutPipe = InvalidPipeId;

		private byte interruptInPipe = InvalidPipeId;
		private byte interruptOutPipe = InvalidPipeId;
		
		/// <summary>
		/// A flag test: the result is true only when every bit of UsbPipeType.Read is also set in
		/// pipeType.
		/// </summary>
		private bool IsReadPipe(UsbPipeType pipeType)
		{
			return (pipeType & UsbPipeType.Read) == UsbPipeType.Read;
		}

		private bool IsWritePipe(UsbPipeType pipeType)
		{
			return (pipeType & UsbPipeType.Write) == UsbPipeType.Write;
		}

		/// <summary>
		/// Bit 7 of an endpoint address gives its direction: 0x81 gives true (in), 0x02 gives false
		/// (out).
		/// </summary>
		private bool UsbEndpointDirectionIn(byte pipeId)
		{
			return (pipeId & 0x80) == 0x80;
		}

		#region Constants
		/// <summary>
		/// CreateFile and SetupDiGetClassDevs return -1, not zero, on failure, so both results are
		/// compared against this value.
		/// </summary>
		internal readonly static IntPtr INVALID_HANDLE_VALUE = new System.IntPtr(-1);

		internal const Int32	FILE_ATTRIBUTE_NORMAL	= 0x80;
		/// <summary>
		/// The device is opened with this overlapped flag, yet every transfer here passes
		/// IntPtr.Zero for the OVERLAPPED argument, so each call blocks until it finishes.
		/// </summary>
		internal const Int32	FILE_FLAG_OVERLAPPED	= 0x40000000;
		internal const Int32	FILE_SHARE_READ			= 0x00000001;
		internal const Int32	FILE_SHARE_WRITE		= 0x00000002;
		internal const uint		GENERIC_READ			= 0x80000000;
		internal const uint		GENERIC_WRITE			= 0x40000000;
		internal const Int32	OPEN_EXISTING			= 0x03;
		/// <summary>
		/// Information type passed to WinUsb_QueryDeviceInformation; it returns a single byte that
		/// is stored in mySpeed.
		/// </summary>
		internal const uint		DEVICE_SPEED			= 0x00000001;
		/// <summary>
		/// Pipe policy identifiers for WinUsb_SetPipePolicy and WinUsb_GetPipePolicy. The boolean
		/// ones take a one-byte value, and PIPE_TRANSFER_TIMEOUT takes a 4-byte count of
		/// milliseconds.
		/// </summary>
		private const uint		SHORT_PACKET_TERMINATE	= 0x00000001;
		private const uint		AUTO_CLEAR_STALL		= 0x00000002;
		private const uint		PIPE_TRANSFER_TIMEOUT	= 0x00000003;
		private const uint		IGNORE_SHORT_PACKETS	= 0x00000004;
		private const uint		ALLOW_PARTIAL_READS		= 0x00000005;
		private const uint		AUTO_FLUSH				= 0x00000006;
		private const uint		RAW_IO					= 0x00000007;
		private const uint		MAXIMUM_TRANSFER_SIZE	= 0x00000008;
		private const uint		RESET_PIPE_ON_RESUME	= 0x00000009;
		/// <summary>
		/// Power policy identifiers. AUTO_SUSPEND takes one byte and SUSPEND_DELAY takes a 4-byte
		/// count of milliseconds.
		/// </summary>
		private const uint		AUTO_SUSPEND			= 0x00000081;
		private const uint		SUSPEND_DELAY			= 0x00000083;
		#endregion

		#region Properties
		/// <summary>
		/// Reflects only the file handle; the interface handle and pipe IDs are not checked. A
		/// device that failed WinUSB initialization still reads as closed, because TryOpen calls
		/// Close on that path.
		/// </summary>
		public Boolean IsOpen
		{
			get
			{
				if (myDeviceHandle == null)
				{
					return false;
				}
				else
				{
					return !myDeviceHandle.IsClosed;
				}
			}
		}
		#endregion

		#region Constructor/Destructor
		/// <summary>
		/// Leaves the device closed; a TryOpen overload must succeed before any transfer or policy
		/// call.
		/// </summary>
		public WinUsbDevice()
		{
		}

		/// <summary>
		/// Opens the device at the given index and, on failure, throws the exception that TryOpen
		/// reports.
		/// </summary>
		public WinUsbDevice(int deviceIndex)
		{
			InstrumentCommunicationException failure;
			if (!TryOpen(deviceIndex, out failure))
				throw failure;
		}

		/// <summary>
		/// Runs only if Dispose was not called, and releases both native handles through Close.
		/// </summary>
		~WinUsbDevice()
		{
			this.Close();
		}
		#endregion

		/// <summary>
		/// Returns the device path of the interface at deviceIndex within deviceGuid's class. A
		/// missing device yields InstrumentNotConnectedToUSB, and any other SetupAPI error becomes
		/// a Win32-code exception. The device info list is destroyed on every path that gets past
		/// the initial handle check.
		/// </summary>
		public bool TryGetDevicePath(Guid deviceGuid, int deviceIndex, out string devicePath, out InstrumentCommunicationException failureReason)
		{
			bool returnValue = true;
			devicePath = "";

			IntPtr deviceInfoSet;
			// Builds a list of present devices exposing this interface class; the list must be
			// destroyed in the finally block.
			deviceInfoSet = SetupDiGetClassDevs(
				ref deviceGuid,
				IntPtr.Zero,
				IntPtr.Zero,
				DIGCF_PRESENT | DIGCF_DEVICEINTERFACE);

			if (deviceInfoSet == INVALID_HANDLE_VALUE)
			{
				failureReason = new InstrumentCommunicationException((uint)Marshal.GetLastWin32Error());
				return false;
			}
			try
			{
				SP_DEVICE_INTERFACE_DATA DeviceInterfaceData = new SP_DEVICE_INTERFACE_DATA();
				// SetupDiEnumDeviceInterfaces rejects the structure unless cbSize holds its own
				// marshalled size.
				DeviceInterfaceData.cbSize = Marshal.SizeOf(DeviceInterfaceData);
				// deviceIndex picks the n-th matching interface. With one instrument attached,
				// index 0 succeeds and index 1 fails with ERROR_NO_MORE_ITEMS.
				returnValue = SetupDiEnumDeviceInterfaces(
					deviceInfoSet,
					IntPtr.Zero,
					ref deviceGuid,
					deviceIndex,
					ref DeviceInterfaceData);
				if (!returnValue)
				{
					return false;
				}

				int bufferSize = 0;
				// The first call passes no buffer only to learn the required size in bufferSize.
				// Its false result is expected here and is overwritten by the second call.
				returnValue = SetupDiGetDeviceInterfaceDetail(
					deviceInfoSet,
					ref DeviceInterfaceData,
					IntPtr.Zero,
					0,
					ref bufferSize,
					IntPtr.Zero);

				// ApiBuffer owns the unmanaged memory, and the using block frees it even on the
				// early return.
				using (ApiBuffer detailBuffer = new ApiBuffer(bufferSize))
				{
					// The detail structure's cbSize is the fixed header size, not the buffer size.
					// In a 32-bit process it is 4 plus one character (6 with 2-byte characters);
					// in a 64-bit process it is 8 because of padding.
					Marshal.WriteInt32(detailBuffer.GetPointer(), (IntPtr.Size == 4) ? (4 + Marshal.SystemDefaultCharSize) : 8);
					returnValue = SetupDiGetDeviceInterfaceDetail(
						deviceInfoSet,
						ref DeviceInterfaceData,
						detailBuffer.GetPointer(),
						detailBuffer.Length,
						ref bufferSize,
						IntPtr.Zero);
					if (!returnValue)
					{
						return false;
					}
					// Fetch the DevicePath from DetailBuffer for calling CreateFile. 
					// The string appears 4 bytes into DetailBuffer.
					devicePath = Marshal.PtrToStringAuto(
						detailBuffer.GetPointer(4));
				}
				return true;
			}
			finally
			{
				// Runs on every exit after the list was created, so failureReason is always
				// assigned here. It is built from the last Win32 error left by whichever SetupAPI
				// call failed.
				if (!returnValue)
				{
					int errorCode = Marshal.GetLastWin32Error();
					// ERROR_NO_MORE_ITEMS
					if (errorCode == 259)
					{
						failureReason = new InstrumentCommunicationException(InstrumentCommunicationExitCodes.InstrumentNotConnectedToUSB);
					} else
					{
						failureReason = new InstrumentCommunicationException((uint)Marshal.GetLastWin32Error());
					}
				} else
				{
					failureReason = null;
				}
				//	Insurance:  Free SetupDiGetClassDevs.
				SetupDiDestroyDeviceInfoList(deviceInfoSet);
			}
		}

		/// <summary>
		/// Tries the signed GUID first and then the older one. If both lookups fail, the returned
		/// failureReason comes from the first lookup, because the second one's is discarded.
		/// </summary>
		public bool TryOpen(int deviceIndex, out InstrumentCommunicationException failureReason)
		{
			failureReason = null;
			String deviceFilePath;
			Guid deviceGuid = InstrumentInterfaceGuidSigned;
			if (!TryGetDevicePath(deviceGuid, deviceIndex, out deviceFilePath, out failureReason))
			{
				deviceGuid = InstrumentInterfaceGuid2010;
				InstrumentCommunicationException ignoredFailure;
				if (!TryGetDevicePath(deviceGuid, deviceIndex, out deviceFilePath, out ignoredFailure))
				{
					return false;
				}
			}

			// Recorded before the open attempt, so it stays set even when TryOpen(string) then
			// fails.
			InterfaceGuid = deviceGuid;
			return TryOpen(deviceFilePath, out failureReason);
		}

		/// <summary>
		/// Overload for callers that only need success or failure; the failure details are dropped.
		/// </summary>
		public bool TryOpen(int deviceIndex)
		{
			InstrumentCommunicationException ignoredFailure;
			return TryOpen(deviceIndex, out ignoredFailure);
		}

		/// <summary>
		/// Any handle already open is closed first, so calling this on an open instance switches it
		/// to the new path. The interface handle is not freed here; InitializeDeviceInfo frees it.
		/// </summary>
		public bool TryOpen(string devicePath, out InstrumentCommunicationException failureReason)
		{
			failureReason = null;
			if (myDeviceHandle != null && !myDeviceHandle.IsClosed)
			{
				myDeviceHandle.Close();
				myDeviceHandle = null;
			}
			uint dwDesiredAccess = GENERIC_WRITE | GENERIC_READ;
			int dwShareMode = FILE_SHARE_READ | FILE_SHARE_WRITE;
			int dwCreationDisposition = OPEN_EXISTING;
			int dwFlagsAndAttributes = FILE_ATTRIBUTE_NORMAL | FILE_FLAG_OVERLAPPED;
			int hTemplateFile = 0;

			IntPtr devHandle = CreateFile(devicePath, dwDesiredAccess, dwShareMode,
				IntPtr.Zero, dwCreationDisposition, dwFlagsAndAttributes, hTemplateFile);

			if (devHandle == INVALID_HANDLE_VALUE)
			{
				failureReason = new InstrumentCommunicationException((uint)Marshal.GetLastWin32Error());
				return false;
			}

			// The SafeFileHandle owns the raw handle (ownsHandle true), so closing it closes the
			// device.
			myDeviceHandle = new SafeFileHandle(devHandle, true);

			// WinUSB initialization through device handle
			if (!InitializeDeviceInfo(myDeviceHandle))
			{
				// The Win32 error is read before Close, because Close calls WinUsb_Free, which can
				// overwrite the last error.
				failureReason = new InstrumentCommunicationException((uint)Marshal.GetLastWin32Error());
				this.Close();
				return false;
			}

			return true;
		}

		/// <summary>
		/// Binds WinUSB to the open handle, reads the device speed, and scans alternate setting 0
		/// for bulk and interrupt endpoints. A failed step returns false immediately, leaving any
		/// pipe IDs not yet found at InvalidPipeId.
		/// </summary>
		private bool InitializeDeviceInfo(SafeFileHandle deviceHandle)
		{
			// Frees an interface left from an earlier open, so reopening does not leak it.
			if (myInterfaceHandle != IntPtr.Zero)
			{
				WinUsb_Free(myInterfaceHandle);
				myInterfaceHandle = IntPtr.Zero;
			}
			// Reset all pipe information
			this.bulkInPipe = InvalidPipeId;
			// The pipe IDs are cleared before the scan, so an endpoint the new device lacks cannot
			// keep a value from a previous device.
			this.bulkOutPipe = InvalidPipeId;
			this.interruptInPipe = InvalidPipeId;
			this.interruptOutPipe = InvalidPipeId;

			if (!WinUsb_Initialize(deviceHandle, ref myInterfaceHandle))
			{
				return false;
			}
			// The speed query returns one byte, so the buffer length is set to 1 before the call.
			UInt32 bufferLength = 1;
			byte speedBuffer = 0;
			if (!WinUsb_QueryDeviceInformation(myInterfaceHandle, DEVICE_SPEED, ref bufferLength, ref speedBuffer))
			{
				return false;
			}
			mySpeed = (USB_DEVICE_SPEED)speedBuffer;
			USB_INTERFACE_DESCRIPTOR usbAltInterfaceDescriptor;
			if (!WinUsb_QueryInterfaceSettings(myInterfaceHandle, 0, out usbAltInterfaceDescriptor))
			{
				return false;
			}
			// If a device reports two endpoints of the same type and direction, the later one
			// overwrites the earlier. Control and isochronous endpoints are ignored.
			for (byte pipeIndex = 0; pipeIndex < usbAltInterfaceDescriptor.bNumEndpoints; pipeIndex++)
			{
				WINUSB_PIPE_INFORMATION pipeInformation;
				if (!WinUsb_QueryPipe(myInterfaceHandle, 0, pipeIndex, out pipeInformation))
				{
					return false;
				}
				if (pipeInformation.PipeType == USBD_PIPE_TYPE.UsbdPipeTypeBulk)
				{
					if (UsbEndpointDirectionIn(pipeInformation.PipeId))
					{
						bulkInPipe = pipeInformation.PipeId;
					}
					else
					{
						bulkOutPipe = pipeInformation.PipeId;
					}
				}
				else if (pipeInformation.PipeType == USBD_PIPE_TYPE.UsbdPipeTypeInterrupt)
				{
					if (UsbEndpointDirectionIn(pipeInformation.PipeId))
					{
						interruptInPipe = pipeInformation.PipeId;
					}
					else
					{
						interruptOutPipe = pipeInformation.PipeId;
					}
				}
			}

			return true;
		}

		#region Driver API functions implemented in winusb.dll
		/// <summary>
		/// Performs a single blocking bulk-in transfer into buffer starting at offset, up to the
		/// pipe's transfer timeout. bytesRead may be less than maxReadLength. A timeout is reported
		/// as TimeoutException so that Read can tell it apart from other errors.
		/// </summary>
		public bool TryRead(byte[] buffer, int offset, int maxReadLength, out int bytesRead, out Exception failureException)
		{
			bytesRead = 0;

			if (!IsOpen)
			{
				failureException = new InstrumentCommunicationException(InstrumentCommunicationExitCodes.AccessedUsbDeviceThatHasNotBeenOpened);
				return false;
			}

			uint bytesReadRaw = 0;
			// Pinning keeps the garbage collector from moving the array while the native call
			// writes into it; finally always unpins it.
			GCHandle pinnedBuffer = GCHandle.Alloc(buffer, GCHandleType.Pinned);
			try
			{
				// The pointer is the address of element offset, so a call with offset 16 places
				// data starting at buffer[16].
				if (!WinUsb_ReadPipe(myInterfaceHandle, bulkInPipe, Marshal.UnsafeAddrOfPinnedArrayElement(buffer, offset), (uint)maxReadLength, ref bytesReadRaw, IntPtr.Zero))
				{
					uint errorCode = (uint)Marshal.GetLastWin32Error();
					// Win32 error ERROR_SEM_TIMEOUT (121) indicates that the operation timed-out, which likely
					// means the instrument has been disconnected.
					if (errorCode == 121)
					{
						failureException = new TimeoutException();
					} else
					{
						failureException = new InstrumentCommunicationException(errorCode);
					}
					return false;
				}
				bytesRead = (int)bytesReadRaw;
				failureException = null;
				return true;
			}
			finally
			{
				pinnedBuffer.Free();
			}
		}

		/// <summary>
		/// Throwing version of TryRead: a timeout becomes ConnectionLost, and any other failure is
		/// rethrown as reported. DebuggerHidden keeps the debugger from stopping inside this
		/// wrapper.
		/// </summary>
		[System.Diagnostics.DebuggerNonUserCode, System.Diagnostics.DebuggerHidden]
		public int Read(byte[] buffer, int offset, int maxReadLength)
		{
			int bytesRead;
			Exception failureException;
			if(!TryRead(buffer, offset, maxReadLength, out bytesRead, out failureException))
			{
				if (failureException is TimeoutException)
				{
					throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.ConnectionLost);
				} else
				{
					throw failureException;
				}
			}
			return bytesRead;
		}

		/// <summary>
		/// Bulk-out counterpart of TryRead. Here a timeout maps directly to ConnectionLost rather
		/// than to TimeoutException.
		/// </summary>
		public bool TryWrite(byte[] buffer, int offset, int maxWriteLength, out int bytesWritten, out Exception failureException)
		{
			bytesWritten = 0;

			if (!IsOpen)
			{
				failureException = new InstrumentCommunicationException(InstrumentCommunicationExitCodes.AccessedUsbDeviceThatHasNotBeenOpened);
				return false;
			}

			UInt32 bytesWrittenRaw = 0;
			GCHandle pinnedBuffer = GCHandle.Alloc(buffer, GCHandleType.Pinned);
			try
			{
				if (!WinUsb_WritePipe(myInterfaceHandle, bulkOutPipe, Marshal.UnsafeAddrOfPinnedArrayElement(buffer, offset), (uint)maxWriteLength, ref bytesWrittenRaw, IntPtr.Zero))
				{
					uint errorCode = (uint)Marshal.GetLastWin32Error();
					// Win32 error ERROR_SEM_TIMEOUT (121) indicates that the operation timed-out, which likely
					// means the instrument has been disconnected.
					if (errorCode == 121)
					{
						failureException = new InstrumentCommunicationException(InstrumentCommunicationExitCodes.ConnectionLost);
					} else
					{
						failureException = new InstrumentCommunicationException(errorCode);
					}
					return false;
				}

				failureException = null;
				bytesWritten = (int)bytesWrittenRaw;
				
				return true;
			}
			finally
			{
				pinnedBuffer.Free();
			}
		}

		/// <summary>
		/// Throwing version of TryWrite; returns the count the driver reports as sent.
		/// </summary>
		[System.Diagnostics.DebuggerNonUserCode, System.Diagnostics.DebuggerHidden]
		public int Write(byte[] buffer, int offset, int maxWriteLength)
		{
			int bytesWritten;
			Exception failureException;
			if (!TryWrite(buffer, offset, maxWriteLength, out bytesWritten, out failureException))
			{
				throw failureException;
			}
			return bytesWritten;
		}

		/// <summary>
		/// Blocking read on the interrupt-in endpoint. It throws on failure instead of using the
		/// Try pattern, and it uses no error code translation.
		/// </summary>
		public Int32 ReadInterruptPipe(byte[] buffer, int offset, int maxReadLength)
		{
			if (!IsOpen)
			{
				throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.AccessedUsbDeviceThatHasNotBeenOpened);
			}

			UInt32 bytesRead = 0;
			GCHandle pinnedBuffer = GCHandle.Alloc(buffer, GCHandleType.Pinned);
			try
			{
				if (!WinUsb_ReadPipe(myInterfaceHandle, interruptInPipe, Marshal.UnsafeAddrOfPinnedArrayElement(buffer, offset), (uint)maxReadLength, ref bytesRead, IntPtr.Zero))
				{
					throw new InstrumentCommunicationException((uint)Marshal.GetLastWin32Error());
				}

				return (int)bytesRead;
			}
			finally
			{
				pinnedBuffer.Free();
			}
		}

		/// <summary>
		/// Blocking write on the interrupt-out endpoint; it throws a Win32-code exception on
		/// failure.
		/// </summary>
		public Int32 WriteInterruptPipe(byte[] buffer, int offset, int maxWriteLength)
		{
			if (!IsOpen)
			{
				throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.AccessedUsbDeviceThatHasNotBeenOpened);
			}

			UInt32 bytesWritten = 0;
			GCHandle pinnedBuffer = GCHandle.Alloc(buffer, GCHandleType.Pinned);
			try
			{
				if (!WinUsb_WritePipe(myInterfaceHandle, interruptOutPipe, Marshal.UnsafeAddrOfPinnedArrayElement(buffer, offset), (uint)maxWriteLength, ref bytesWritten, IntPtr.Zero))
				{
					throw new InstrumentCommunicationException((uint)Marshal.GetLastWin32Error());
				}

				return (int)bytesWritten;
			}
			finally
			{
				pinnedBuffer.Free();
			}
		}

		/// <summary>
		/// Maps the four UsbPipeType values to the endpoint addresses recorded at open. Any other
		/// value throws InvalidUsbPipeId. An endpoint the device did not report throws
		/// UsbPipeIdNotAvailable, and a closed device throws before the mapping.
		/// </summary>
		private byte TranslatePipeTypeToPipeId(UsbPipeType pipeType)
		{
			if (!IsOpen)
		    {
				throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.AccessedUsbDeviceThatHasNotBeenOpened);
			}

			byte pipeId = 0xff;
			switch (pipeType)
			{
				case UsbPipeType.Read:
					pipeId = bulkInPipe;
					break;
				case UsbPipeType.Write:
					pipeId = bulkOutPipe;
					break;
				case UsbPipeType.InterruptRead:
					pipeId = interruptInPipe;
					break;
				case UsbPipeType.InterruptWrite:
					pipeId = interruptOutPipe;
					break;
				default:
					throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.InvalidUsbPipeId);
			}

			if (pipeId == 0xff)
			{
				throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.UsbPipeIdNotAvailable);
			}

			return pipeId;
		}

		/// <summary>
		/// Sets the pipe's transfer timeout in milliseconds, which bounds how long the blocking
		/// Read and Write calls wait. A value of 0 lets transfers wait without limit.
		/// </summary>
		public void SetTimeout(UsbPipeType pipeType, UInt32 timeoutMilliseconds)
		{
			byte pipeId = TranslatePipeTypeToPipeId(pipeType);

			if (!WinUsb_SetPipePolicy(myInterfaceHandle, pipeId, PIPE_TRANSFER_TIMEOUT, sizeof(UInt32), ref timeoutMilliseconds))
			{
				throw new InstrumentCommunicationException((uint)Marshal.GetLastWin32Error());
			}
		}

		public UInt32 GetTimeout(UsbPipeType pipeType)
		{
			byte pipeId = TranslatePipeTypeToPipeId(pipeType);


			UInt32 timeoutMilliseconds = 0;
			// The driver needs the size of the value buffer, 4 bytes, and may update it on return.
			uint bufferLength = sizeof(UInt32);
            if (!WinUsb_GetPipePolicy(myInterfaceHandle, pipeId, PIPE_TRANSFER_TIMEOUT, ref bufferLength, ref timeoutMilliseconds))
			{
				throw new InstrumentCommunicationException((uint)Marshal.GetLastWin32Error());
			}

			return timeoutMilliseconds;
		}
		
		/// <summary>
		/// Reads and writes the one-byte AUTO_SUSPEND power policy. The getter treats any non-zero
		/// byte as true, and the setter writes 0xff for true and 0 for false.
		/// </summary>
		public Boolean EnableAutoSuspendPowerPolicy
		{
			get
			{
				byte enabled;
				uint bufferLength = 1;
				if (!WinUsb_GetPowerPolicyByte(myInterfaceHandle, AUTO_SUSPEND, ref bufferLength, out enabled))
				{
					throw new InstrumentCommunicationException((uint)Marshal.GetLastWin32Error());
				}
				if (enabled == 0)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
			set
			{
				byte newValue = (byte)(value ? 0xff : 0x00);
				if (!WinUsb_SetPowerPolicyByte(myInterfaceHandle, AUTO_SUSPEND, 1, ref newValue))
				{
					throw new InstrumentCommunicationException((uint)Marshal.GetLastWin32Error());
				}
			}
		}

		/// <summary>
		/// Sets the idle time, in milliseconds, before the device may be suspended; it is passed as
		/// a 4-byte value.
		/// </summary>
		public void SetSuspendDelayPowerPolicy(uint delayInMilliseconds)
		{
			if (!WinUsb_SetPowerPolicy(myInterfaceHandle, SUSPEND_DELAY, sizeof(uint), ref delayInMilliseconds))
			{
				throw new InstrumentCommunicationException((uint)Marshal.GetLastWin32Error());
			}
		}

		/// <summary>
		/// Flushes and resets the given input pipe.
		/// Clearing is not supported for output pipes.
		/// </summary>
		/// <exception cref="InstrumentCommunicationException"/>
		public void Clear(UsbPipeType pipeType)
		{
			// The request is rejected before any mapping or open check, so a write pipe gets this
			// error even on a closed device.
			if (IsWritePipe(pipeType))
			{
				throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.UsbClearNotSupportedForOutputPipes);
			}

			byte pipeId = TranslatePipeTypeToPipeId(pipeType);


			// Pending data is flushed first, and the reset then clears the pipe's error or stall
			// state; both must succeed for Clear to return normally.
			if (!WinUsb_FlushPipe(myInterfaceHandle, pipeId))
			{
				throw new InstrumentCommunicationException((uint)Marshal.GetLastWin32Error());
			}

			if (!WinUsb_ResetPipe(myInterfaceHandle, pipeId))
			{
				throw new InstrumentCommunicationException((uint)Marshal.GetLastWin32Error());
			}
		}

		/// <summary>
		/// Cancels pending transfers on the mapped pipe. A blocked read or write on another thread
		/// then returns with a failure.
		/// </summary>
		public void Abort(UsbPipeType pipeType)
		{
			byte pipeId = TranslatePipeTypeToPipeId(pipeType);

			if (!WinUsb_AbortPipe(myInterfaceHandle, pipeId))
			{
				throw new InstrumentCommunicationException((uint)Marshal.GetLastWin32Error());
			}
		}

		/// <summary>
		/// Resets the mapped pipe, clearing a stall and its error state without discarding data the
		/// way Clear does.
		/// </summary>
		public void Reset(UsbPipeType pipeType)
		{
			byte pipeId = TranslatePipeTypeToPipeId(pipeType);

			if (!WinUsb_ResetPipe(myInterfaceHandle, pipeId))
			{
				throw new InstrumentCommunicationException((uint)Marshal.GetLastWin32Error());
			}
		}

		/// <summary>
		/// Each one-byte pipe policy setter below maps the pipe, then writes 0xff to enable or 0 to
		/// disable; a driver failure throws with its Win32 code.
		/// </summary>
		public void SetShortPacketTerminate(UsbPipeType pipeType, bool enable)
		{
			byte pipeId = TranslatePipeTypeToPipeId(pipeType);
			byte newValue = (byte)(enable ? 0xff : 0x00);
			if (!WinUsb_SetPipePolicyByte(myInterfaceHandle, pipeId, SHORT_PACKET_TERMINATE, sizeof(byte), ref newValue))
			{
				throw new InstrumentCommunicationException((uint) Marshal.GetLastWin32Error());
			}
		}

		/// <summary>
		/// AUTO_CLEAR_STALL policy on the mapped pipe.
		/// </summary>
		public void SetStallAutoClear(UsbPipeType pipeType, bool enable)
		{
			byte pipeId = TranslatePipeTypeToPipeId(pipeType);
			byte newValue = (byte)(enable ? 0xff : 0x00);
			if (!WinUsb_SetPipePolicyByte(myInterfaceHandle, pipeId, AUTO_CLEAR_STALL, sizeof(byte), ref newValue))
			{
				throw new InstrumentCommunicationException((uint) Marshal.GetLastWin32Error());
			}
		}

		/// <summary>
		/// ALLOW_PARTIAL_READS policy on the mapped pipe.
		/// </summary>
		public void SetAllowPartialReads(UsbPipeType pipeType, bool enable)
		{
			byte pipeId = TranslatePipeTypeToPipeId(pipeType);
			byte newValue = (byte)(enable ? 0xff : 0x00);
			if (!WinUsb_SetPipePolicyByte(myInterfaceHandle, pipeId, ALLOW_PARTIAL_READS, sizeof(byte), ref newValue))
			{
				throw new InstrumentCommunicationException((uint) Marshal.GetLastWin32Error());
			}
		}

		/// <summary>
		/// AUTO_FLUSH policy on the mapped pipe.
		/// </summary>
		public void SetPartialReadAutoFlush(UsbPipeType pipeType, bool enable)
		{
			byte pipeId = TranslatePipeTypeToPipeId(pipeType);
			byte newValue = (byte)(enable ? 0xff : 0x00);
			if (!WinUsb_SetPipePolicyByte(myInterfaceHandle, pipeId, AUTO_FLUSH, sizeof(byte), ref newValue))
			{
				throw new InstrumentCommunicationException((uint) Marshal.GetLastWin32Error());
			}
		}

		/// <summary>
		/// RAW_IO policy on the mapped pipe.
		/// </summary>
		public void SetRawIO(UsbPipeType pipeType, bool enable)
		{
			byte pipeId = TranslatePipeTypeToPipeId(pipeType);
			byte newValue = (byte)(enable ? 0xff : 0x00);
			if (!WinUsb_SetPipePolicyByte(myInterfaceHandle, pipeId, RAW_IO, sizeof(byte), ref newValue))
			{
				throw new InstrumentCommunicationException((uint) Marshal.GetLastWin32Error());
			}
		}

		/// <summary>
		/// Can be called repeatedly, because each handle is released only while still held. It also
		/// resets the pipe IDs, so a later TryOpen starts from a clean state.
		/// </summary>
		public void Close()
		{
			if (this.myDeviceHandle != null && !this.myDeviceHandle.IsClosed)
			{
				myDeviceHandle.Close();
				myDeviceHandle = null;
			}
			// The interface handle is freed even when the file handle was already closed or null,
			// since the two are tracked separately.
			if (myInterfaceHandle != IntPtr.Zero)
			{
				WinUsb_Free(myInterfaceHandle);
				myInterfaceHandle = IntPtr.Zero;
			}
			{
				bulkInPipe = InvalidPipeId;
				bulkOutPipe = InvalidPipeId;
				interruptInPipe = InvalidPipeId;
				interruptOutPipe = InvalidPipeId;
			}
		}

		#endregion
		#region IDispose code
		/// <summary>
		/// Releases the handles now and suppresses the finalizer, so Close does not run a second
		/// time during collection.
		/// </summary>
		public void Dispose()
		{
			Close();
			GC.SuppressFinalize(this);
		}
		#endregion

		#region helper classes
		/// <summary>
		/// Owns an unmanaged block from AllocHGlobal for SetupAPI output. Dispose or the finalizer
		/// frees it once.
		/// </summary>
		internal class ApiBuffer : IDisposable
		{
			#region Properties
			private Int32 myBufferLength;
			public Int32 Length
			{
				get { return myBufferLength; }
			}
			private IntPtr myBuffer = IntPtr.Zero;
			#endregion

			public ApiBuffer(Int32 size)
			{
				myBuffer = Marshal.AllocHGlobal(size);
				myBufferLength = size;
			}
			public IntPtr GetPointer()
			{
				return myBuffer;
			}
			public IntPtr GetPointer(Int32 offset)
			{
				// Adds the byte offset in the pointer's native width: in a 32-bit process a base
				// of 0x1000 with offset 4 gives 0x1004 through int arithmetic, and a 64-bit
				// process uses Int64.
				return new IntPtr(IntPtr.Size == 4 ? (int)myBuffer + offset : myBuffer.ToInt64() + offset);
			}
			~ApiBuffer()
			{
				this.Dispose();
			}

			/// <summary>
			/// The zero check makes repeated calls harmless: the second call, including one from
			/// the finalizer, finds IntPtr.Zero and does nothing.
			/// </summary>
			public void Dispose()
			{
				if (myBuffer != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(myBuffer);
					myBuffer = IntPtr.Zero;
					myBufferLength = 0;
				}
			}
		}
		#endregion
	}
}
