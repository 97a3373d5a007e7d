/*
 * Reads and changes the Windows HTTP Server API configuration for URL reservations and SSL
 * certificate bindings. Reads go through the native HttpQueryServiceConfiguration via GetConfig,
 * which marshals a query struct into unmanaged memory, asks for the needed size and then reads the
 * result back. Writes shell out to netsh.exe through RunProgram and turn a nonzero exit code into
 * an InvalidOperationException. GetHttpUrlConfiguration checks the reservation for the exact URL
 * string, then looks up bindings at the URL's port for each resolved host address plus both
 * wildcards, matching each bound hash against the local machine store. The constructor opens the
 * API session with the config flag these queries need, and Dispose closes it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace Solrato.Http
{
	public sealed class HttpSystem : IDisposable
	{
		public HttpSystem()
		{
			// A nonzero return aborts construction with the raw Win32 code in the message, so no
			// instance exists without an open session.
			uint retCode = HttpInitialize(HTTPAPI_VERSION_2, HTTP_INITIALIZE_CONFIG, IntPtr.Zero);
			if (retCode != NO_ERROR) {
				throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "Failed to initialize HTTP API: {0}", retCode));
			}
		}

		/// <summary>
		/// Builds an object containing information for a specific URL.
		/// </summary>
		public HttpUrlConfiguration GetHttpUrlConfiguration(Uri url)
		{
			// Both lookups run now, so the result is a snapshot; a URL with no reservation and no
			// bindings still yields an object with IsReserved false and an empty certificate list.
			return new HttpUrlConfiguration(url, IsUrlReserved(url), GetUrlCertificates(url));
		}

		/// <summary>
		/// Reserves a URL using the <c>netsh http add urlacl</c>.
		/// </summary>
		/// <param name="reservation"></param>
		public void ReserveUrl(UrlReservation reservation)
		{
			// Only the two flags add options; UrlReservationFlags.None leaves the builder empty,
			// so netsh gets just the url and user.
			StringBuilder arguments = new StringBuilder(200);
			if (reservation.Flags.HasFlag(UrlReservationFlags.DenyListen))
				arguments.Append(" listen=no");
			if (reservation.Flags.HasFlag(UrlReservationFlags.AllowDelegation))
				arguments.Append(" delegate=yes");

			// URL and user are quoted with embedded quotes removed; a nonzero netsh exit turns its
			// standard output into the exception message.
			string errorMessage = RunProgram("netsh.exe", string.Format("http add urlacl url={0} user={1} {2}", QuoteArgument(reservation.Url.ToString()), QuoteArgument(reservation.UserName), arguments));
			if (errorMessage != null)
				throw new InvalidOperationException(string.Format("Failed to reserve URL {0}: {1}", reservation.Url, errorMessage));
		}

		/// <summary>
		/// Removes a URL reservation using the <c>netsh http delete urlacl</c>.
		/// </summary>
		public void RemoveUrlReservation(Uri url)
		{
			// A null url is not rejected here; it is quoted as an empty string, so netsh still
			// runs with url="".
			var errorMessage = RunProgram("netsh.exe", string.Format("http delete urlacl url={0}", QuoteArgument(url?.ToString())));
			if (errorMessage != null)
				throw new InvalidOperationException(string.Format("Failed to remove URL reservation {0}: {1}", url, errorMessage));
		}

		/// <summary>
		/// Adds an SSL certificate using the <c>netsh http add sslcert</c> command.
		/// </summary>
		public void AddCertificate(HttpCertificate certificate)
		{
			var errorMessage = RunProgram("netsh.exe", string.Format("http add sslcert ipport={0} certhash={1} appid={{{2}}}", certificate.Endpoint, certificate.Certificate.GetCertHashString(), certificate.ApplicationId));
			if (errorMessage != null)
				throw new InvalidOperationException(string.Format("Failed to add certificate {0} to {1}: {2}", certificate.Certificate.GetCertHashString(), certificate.Endpoint, errorMessage));
		}

		/// <summary>
		/// Removes an SSL certificate using the <c>netsh http delete sslcert</c> command.
		/// </summary>
		public void RemoveCertificate(IPEndPoint endpoint)
		{
			// The binding is identified only by address and port, so whatever certificate is bound
			// there is removed.
			var errorMessage = RunProgram("netsh.exe", string.Format("http delete sslcert ipport={0}", endpoint));
			if (errorMessage != null)
				throw new InvalidOperationException(string.Format("Failed to remove certificate for endpoint {0}: {1}", endpoint, errorMessage));
		}

		/// <summary>
		/// Strips every double quote instead of escaping it, then wraps the result in quotes; null
		/// becomes "". Example: ab"c yields "abc".
		/// </summary>
		private static string QuoteArgument(string value)
		{
			return "\"" + (value ?? string.Empty).Replace("\"", string.Empty) + "\"";
		}

		/// <summary>
		/// Returns null on exit code 0 and otherwise the captured standard output as the error
		/// text; standard error is not redirected, so it is not part of that text.
		/// </summary>
		private static string RunProgram(string program, string arguments)
		{
			var process = Process.Start(new ProcessStartInfo(program, arguments)
			{
				UseShellExecute = false,
				RedirectStandardOutput = true,
				CreateNoWindow = true
			});
			process.WaitForExit();
			var result = process.StandardOutput.ReadToEnd();
			var exitCode = process.ExitCode;
			process.Dispose();
			if (exitCode == 0)
				return null;
			return result;
		}

		/// <summary>
		/// Exact query keyed by Uri.ToString(), so only a reservation stored under that very string
		/// is found; any failure, including not found, reports the URL as unreserved with no
		/// security descriptor.
		/// </summary>
		private static UrlReservationInfo IsUrlReserved(Uri url)
		{
			var reservationQuery = HTTP_SERVICE_CONFIG_URLACL_QUERY.Exact(url.ToString());
			HTTP_SERVICE_CONFIG_URLACL_SET QueryResult;
			if (GetConfig(HTTP_SERVICE_CONFIG_ID.HttpServiceConfigUrlAclInfo, reservationQuery, out QueryResult))
				return new UrlReservationInfo(url, true, QueryResult.ParamDesc.pStringSecurityDescriptor);
			else
				return new UrlReservationInfo(url);
		}

		/// <summary>
		/// Each address from GetIps is paired with url.Port and the bindings found are
		/// concatenated; an endpoint with no binding adds nothing.
		/// </summary>
		private static IEnumerable<HttpSslConfiguration> GetUrlCertificates(Uri url)
		{
			var ipAddresses = GetIps(url);
			var list = new List<HttpSslConfiguration>();
			foreach (var ip in ipAddresses)
				list.AddRange(GetCertificatesForIpEndpoint(new IPEndPoint(ip, url.Port)));
			return list;
		}

		private static IEnumerable<IPAddress> GetIps(Uri url)
		{
			try
			{
				var dnsResult = Dns.GetHostAddresses(url.Host);
				return dnsResult.Concat(new[] { IPAddress.Any, IPAddress.IPv6Any });
			}
			catch (Exception)
			{
				return new[] { IPAddress.Any, IPAddress.IPv6Any };
			}
		}

		private static IEnumerable<HttpSslConfiguration> GetCertificatesForIpEndpoint(IPEndPoint endpoint)
		{
			// The using frees the sockaddr that Exact allocated, after GetConfig has finished
			// reading it.
			using (var query = HTTP_SERVICE_CONFIG_SSL_QUERY.Exact(endpoint))
			{
				HTTP_SERVICE_CONFIG_SSL_SET QueryResult;
				if (GetConfig(HTTP_SERVICE_CONFIG_ID.HttpServiceConfigSSLCertInfo, query, out QueryResult))
				{
					try
					{
						// GetCertificatesForOutput returns a built list, so the hash is read
						// before the finally frees the copy GetConfig allocated.
						return GetCertificatesForOutput(QueryResult);
					}
					finally
					{
						if (QueryResult.ParamDesc.pSslHash != IntPtr.Zero)
							Marshal.FreeHGlobal(QueryResult.ParamDesc.pSslHash);
					}
				}
				return Enumerable.Empty<HttpSslConfiguration>();
			}
		}

		/// <summary>
		/// The first call passes no output buffer only to learn the required size in returnLength;
		/// only ERROR_MORE_DATA or ERROR_INSUFFICIENT_BUFFER lead to the second call, and any other
		/// code, such as a missing entry, yields false with default(TOut).
		/// </summary>
		private static bool GetConfig<TIn, TOut>(HTTP_SERVICE_CONFIG_ID config, TIn input, out TOut value)
		{
			using (var inputPtr = new NativeMemory<TIn>(input))
			{
				var retCode = HttpQueryServiceConfigurationRaw(
					IntPtr.Zero,
					config,
					inputPtr,
					(uint)inputPtr.Size,
					IntPtr.Zero,
					0,
					out var returnLength,
					IntPtr.Zero);

				if (retCode == ERROR_MORE_DATA || retCode == ERROR_INSUFFICIENT_BUFFER)
				{
					// returnLength can exceed the struct size because the buffer also holds the
					// data the struct points to; NativeMemory allocates at least the struct size,
					// and the block is freed when this using ends.
					using (var outputPtr = new NativeMemory<TOut>((int)returnLength))
					{
						retCode = HttpQueryServiceConfigurationRaw(
							IntPtr.Zero,
							config,
							inputPtr,
							(uint)Marshal.SizeOf(input),
							outputPtr,
							returnLength,
							out returnLength,
							IntPtr.Zero);
						if (retCode == NO_ERROR)
						{
							// The implicit conversion runs PtrToStructure, which copies LPWStr
							// fields into managed strings, leaving only the raw hash pointer
							// inside the buffer.
							value = outputPtr;
							// The hash pointer refers into the output buffer, so the hash is copied
							// into its own allocation, which the caller frees.
							object boxed = value;
							if (boxed is HTTP_SERVICE_CONFIG_SSL_SET sslSet)
							{
								sslSet.ParamDesc.pSslHash = CopyHash(sslSet.ParamDesc);
								value = (TOut)(object)sslSet;
							}
							return true;
						}
						else
						{
							value = default(TOut);
							return false;
						}
					}
				}
				else
				{
					value = default(TOut);
					return false;
				}
			}
		}

		/// <summary>
		/// Returns IntPtr.Zero for an empty hash, which is why callers check for zero before
		/// freeing; otherwise the caller owns an HGlobal block of exactly the hash length.
		/// </summary>
		private static IntPtr CopyHash(HTTP_SERVICE_CONFIG_SSL_PARAM param)
		{
			var hashBytes = param.GetHashBytes();
			if (hashBytes.Length == 0)
				return IntPtr.Zero;
			var copy = Marshal.AllocHGlobal(hashBytes.Length);
			Marshal.Copy(hashBytes, 0, copy, hashBytes.Length);
			return copy;
		}

		private static IEnumerable<HttpSslConfiguration> GetCertificatesForOutput(HTTP_SERVICE_CONFIG_SSL_SET sslSetting)
		{
			// Only the local machine's My store is searched; OpenExistingOnly does not create the
			// store, and a failure to open it propagates, since the catch below covers only the
			// search.
			using (var store = new X509Store(StoreName.My, StoreLocation.LocalMachine))
			{
				store.Open(OpenFlags.OpenExistingOnly);
				// Thumbprint form for FindByThumbprint: hash bytes 0xAB, 0x01 become "AB-01" and
				// then "AB01".
				var hash = BitConverter.ToString(sslSetting.ParamDesc.GetHashBytes()).Replace("-", "").ToUpperInvariant();
				try
				{
					// validOnly is false, so expired or untrusted certificates still match; each
					// match becomes its own entry, and no match gives an empty list.
					var certificates = store.Certificates.Find(X509FindType.FindByThumbprint, hash, false);
					var list = new List<HttpSslConfiguration>();
					foreach (var cert in certificates)
						list.Add(BuildSettings(sslSetting, cert));
					return list;
				}
				catch (CryptographicException)
				{
					return Enumerable.Empty<HttpSslConfiguration>();
				}
			}
		}

		/// <summary>
		/// Raw native values are cast without checks, so unnamed enum values pass through; the
		/// timeouts are in seconds, e.g. a freshness time of 3600 becomes one hour.
		/// </summary>
		private static HttpSslConfiguration BuildSettings(HTTP_SERVICE_CONFIG_SSL_SET sslSetting, X509Certificate certificate)
		{
			return new HttpSslConfiguration(certificate, sslSetting.ParamDesc.AppId,
				new ClientCertificateCheckSettings(
					(HttpClientCertificateCheckMode)sslSetting.ParamDesc.DefaultCertCheckMode,
					TimeSpan.FromSeconds(sslSetting.ParamDesc.DefaultRevocationFreshnessTime),
					TimeSpan.FromSeconds(sslSetting.ParamDesc.DefaultRevocationUrlRetrievalTimeout)),
				new CertificateTrustListDefinition(sslSetting.ParamDesc.pDefaultSslCtlIdentifier, sslSetting.ParamDesc.pDefaultSslCtlStoreName),
				(HttpSslFlags)sslSetting.ParamDesc.DefaultFlags);
		}

		public void Dispose()
		{
			HttpTerminate(HTTP_INITIALIZE_CONFIG, IntPtr.Zero);
		}

		#region http.dll declarations

		// Internal

		const uint ERROR_NO_MORE_ITEMS = 0x0103;
		const uint ERROR_INVALID_PARAMETER = 0x57;
		const uint ERROR_INSUFFICIENT_BUFFER = 0x7A;
		const uint ERROR_MORE_DATA = 0xEA;
		const uint NO_ERROR = 0;

		/// <summary>
		/// Address-family codes written into ss_family and matched by TryGetIpEndpoint.
		/// </summary>
		const ushort AF_INET = 2;
		const ushort AF_INET6 = 23;

		const uint HTTP_INITIALIZE_CONFIG = 0x00000002;

		[DllImport("Httpapi.dll", CharSet = CharSet.Unicode)]
		[DefaultDllImportSearchPaths(DllImportSearchPath.SafeDirectories)]
		static extern uint HttpInitialize(HTTPAPI_VERSION version, uint flags, IntPtr reserved);

		[DllImport("Httpapi.dll", CharSet = CharSet.Unicode)]
		[DefaultDllImportSearchPaths(DllImportSearchPath.SafeDirectories)]
		static extern uint HttpTerminate(uint flags, IntPtr reserved);

		[DllImport("Httpapi.dll", CharSet = CharSet.Unicode)]
		[DefaultDllImportSearchPaths(DllImportSearchPath.SafeDirectories)]
		static extern uint HttpFindUrlGroupId([MarshalAs(UnmanagedType.LPWStr)] string url, out uint groupId);

		[DllImport("Httpapi.dll", EntryPoint = "HttpQueryServiceConfiguration", CharSet = CharSet.Unicode)]
		[DefaultDllImportSearchPaths(DllImportSearchPath.SafeDirectories)]
		static extern uint HttpQueryServiceConfigurationAcl(
			IntPtr serviceHandle,
			HTTP_SERVICE_CONFIG_ID configId,
			ref HTTP_SERVICE_CONFIG_URLACL_QUERY pInputConfigInfo,
			uint InputConfigInfoLength,
			out HTTP_SERVICE_CONFIG_URLACL_SET pOutputConfigInfo,
			uint OutputConfigInfoLength,
			out uint pReturnLength,
			IntPtr pOverlapped);

		[DllImport("Httpapi.dll", EntryPoint = "HttpQueryServiceConfiguration", CharSet = CharSet.Unicode)]
		[DefaultDllImportSearchPaths(DllImportSearchPath.SafeDirectories)]
		static extern uint HttpQueryServiceConfigurationCert(
			IntPtr serviceHandle,
			HTTP_SERVICE_CONFIG_ID configId,
			in HTTP_SERVICE_CONFIG_SSL_QUERY pInputConfigInfo,
			uint InputConfigInfoLength,
			[Out] HTTP_SERVICE_CONFIG_SSL_SET[] pOutputConfigInfo,
			uint OutputConfigInfoLength,
			out uint pReturnLength,
			IntPtr pOverlapped);

		[DllImport("Httpapi.dll", EntryPoint = "HttpQueryServiceConfiguration", CharSet = CharSet.Unicode)]
		[DefaultDllImportSearchPaths(DllImportSearchPath.SafeDirectories)]
		static extern uint HttpQueryServiceConfigurationRaw(
			IntPtr serviceHandle,
			HTTP_SERVICE_CONFIG_ID configId,
			IntPtr pInputConfigInfo,
			uint InputConfigInfoLength,
			IntPtr pOutputConfigInfo,
			uint OutputConfigInfoLength,
			out uint pReturnLength,
			IntPtr pOverlapped);

		/// <summary>
		/// Members are numbered by position from 0, so HttpServiceConfigSSLCertInfo is 1 and
		/// HttpServiceConfigUrlAclInfo is 2; reordering would change the IDs sent to the native
		/// API.
		/// </summary>
		enum HTTP_SERVICE_CONFIG_ID
		{
			HttpServiceConfigIPListenList = 0,
			HttpServiceConfigSSLCertInfo,
			HttpServiceConfigUrlAclInfo,
			HttpServiceConfigTimeout,
			HttpServiceConfigCache,
			HttpServiceConfigSslSniCertInfo,
			HttpServiceConfigSslCcsCertInfo,
			HttpServiceConfigSetting,
			HttpServiceConfigSslCertInfoEx,
			HttpServiceConfigSslSniCertInfoEx,
			HttpServiceConfigSslCcsCertInfoEx,
			HttpServiceConfigSslScopedCcsCertInfo,
			HttpServiceConfigSslScopedCcsCertInfoEx,
			HttpServiceConfigMax
		}

		enum HTTP_SERVICE_CONFIG_QUERY_TYPE
		{
			HttpServiceConfigQueryExact,
			HttpServiceConfigQueryNext,
			HttpServiceConfigQueryMax,
		}

		struct HTTPAPI_VERSION
		{
			public ushort HttpApiMajorVersion;
			public ushort HttpApiMinorVersion;
		}

		static HTTPAPI_VERSION HTTPAPI_VERSION_1 = new HTTPAPI_VERSION()
		{
			HttpApiMajorVersion = 1,
			HttpApiMinorVersion = 0,
		};

		static HTTPAPI_VERSION HTTPAPI_VERSION_2 = new HTTPAPI_VERSION()
		{
			HttpApiMajorVersion = 2,
			HttpApiMinorVersion = 0,
		};

		/// <summary>
		/// Field order mirrors the native query struct; dwToken only matters for the Next query
		/// type, so exact queries leave it 0.
		/// </summary>
		private struct HTTP_SERVICE_CONFIG_URLACL_QUERY
		{
			public HTTP_SERVICE_CONFIG_QUERY_TYPE QueryDesc;
			public HTTP_SERVICE_CONFIG_URLACL_KEY KeyDesc;
			public uint dwToken;

			public static HTTP_SERVICE_CONFIG_URLACL_QUERY Exact(string url) => new HTTP_SERVICE_CONFIG_URLACL_QUERY()
			{
				QueryDesc = HTTP_SERVICE_CONFIG_QUERY_TYPE.HttpServiceConfigQueryExact,
				KeyDesc = new HTTP_SERVICE_CONFIG_URLACL_KEY(url),
				dwToken = 0
			};
		}

		private struct HTTP_SERVICE_CONFIG_URLACL_SET
		{
			public HTTP_SERVICE_CONFIG_URLACL_KEY KeyDesc;
			public HTTP_SERVICE_CONFIG_URLACL_PARAM ParamDesc;
		}

		private struct HTTP_SERVICE_CONFIG_URLACL_KEY
		{
			[MarshalAs(UnmanagedType.LPWStr)]
			public string pUrlPrefix;

			public HTTP_SERVICE_CONFIG_URLACL_KEY(string url)
			{
				this.pUrlPrefix = url;
			}
		}

		private struct HTTP_SERVICE_CONFIG_URLACL_PARAM
		{
			[MarshalAs(UnmanagedType.LPWStr)]
			public string pStringSecurityDescriptor;
		}

		private struct HTTP_SERVICE_CONFIG_SSL_SET
		{
			public HTTP_SERVICE_CONFIG_SSL_KEY KeyDesc;
			public HTTP_SERVICE_CONFIG_SSL_PARAM ParamDesc;
		}

		/// <summary>
		/// Owns the unmanaged sockaddr that Exact allocates and Dispose frees; copies of this
		/// struct share that pointer, so disposing more than one copy would free it twice.
		/// </summary>
		private struct HTTP_SERVICE_CONFIG_SSL_QUERY : IDisposable
		{
			public HTTP_SERVICE_CONFIG_QUERY_TYPE QueryDesc;
			public HTTP_SERVICE_CONFIG_SSL_KEY KeyDesc;
			public uint dwToken;

			public static HTTP_SERVICE_CONFIG_SSL_QUERY Exact(IPEndPoint endpoint)
			{
				// The key holds a pointer rather than the address, so the sockaddr gets its own
				// HGlobal block.
				var memref = Marshal.AllocHGlobal(Marshal.SizeOf<SOCKADDR_STORAGE>());
				Marshal.StructureToPtr(new SOCKADDR_STORAGE(endpoint), memref, false);
				return new HTTP_SERVICE_CONFIG_SSL_QUERY()
				{
					QueryDesc = HTTP_SERVICE_CONFIG_QUERY_TYPE.HttpServiceConfigQueryExact,
					KeyDesc = new HTTP_SERVICE_CONFIG_SSL_KEY()
					{
						pIpPort = memref,
					}
				};
			}

			public void Dispose()
			{
				if (KeyDesc.pIpPort != IntPtr.Zero)
					Marshal.FreeHGlobal(KeyDesc.pIpPort);
			}
		}

		private struct HTTP_SERVICE_CONFIG_SSL_KEY
		{
			public IntPtr pIpPort;

			public IPAddress GetAddress()
			{
				var socketAddress = Marshal.PtrToStructure<SOCKADDR_STORAGE>(pIpPort);
				return socketAddress.TryGetIpEndpoint().Address;
			}
		}

		/// <see href="https://docs.microsoft.com/en-us/windows/desktop/WinSock/sockaddr-storage-2"/>
		private struct SOCKADDR_STORAGE
		{
			/// <summary>
			/// 2 + 2 + 4 + 120 bytes make a 128-byte struct whose first 8 bytes match both the
			/// sockaddr_in and sockaddr_in6 headers.
			/// </summary>
			const int PadSize = 112 + 8;

			ushort ss_family;
			ushort port; // ss_pad1
			/// <summary>
			/// For IPv4 this holds the 4 address bytes at offset 4, as in sockaddr_in; for IPv6 it
			/// is the flow info at that offset, as in sockaddr_in6.
			/// </summary>
			uint flowInfoOrIpV4; // ss_pad2 (the first 4 bytes)
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = PadSize)]
			byte[] __ss_pad2;

			public SOCKADDR_STORAGE(IPEndPoint address)
			{
				if (address.AddressFamily == AddressFamily.InterNetwork)
				{
					this.ss_family = AF_INET;
					// Network byte order: port 443 (0x01BB) is stored so its bytes in memory are
					// 01 BB.
					this.port = (ushort)IPAddress.HostToNetworkOrder((short)address.Port);
					// Reading the address bytes as a native uint writes them back to memory in the
					// same order, keeping network order.
					this.flowInfoOrIpV4 = BitConverter.ToUInt32(address.Address.GetAddressBytes(), 0);
					this.__ss_pad2 = new byte[PadSize];
				}
				else
				{
					this.ss_family = AF_INET6;
					this.port = (ushort)IPAddress.HostToNetworkOrder((short)address.Port);
					this.flowInfoOrIpV4 = 0;
					var addressBytes = address.Address.GetAddressBytes();
					// The 16 address bytes go at offset 8, where sockaddr_in6 keeps the address,
					// followed by zeros up to PadSize, so the scope ID is 0.
					this.__ss_pad2 = addressBytes.Concat(new byte[PadSize - addressBytes.Length]).ToArray();
				}
			}

			public IPEndPoint TryGetIpEndpoint()
			{
				switch (this.ss_family)
				{
					case AF_INET:
						return new IPEndPoint(new IPAddress(this.flowInfoOrIpV4), IPAddress.NetworkToHostOrder(port));
					case AF_INET6:
						return new IPEndPoint(new IPAddress(__ss_pad2.Take(16).ToArray()), IPAddress.NetworkToHostOrder(port));
					default:
						return null;
				}
			}
		}

		/// <summary>
		/// Field order and types mirror the native SSL parameter struct, since GetConfig reads it
		/// straight from the returned buffer.
		/// </summary>
		private struct HTTP_SERVICE_CONFIG_SSL_PARAM
		{
			public uint SslHashLength;
			public IntPtr pSslHash;
			public Guid AppId;
			[MarshalAs(UnmanagedType.LPWStr)]
			public string pSslCertStoreName;
			public uint DefaultCertCheckMode;
			public uint DefaultRevocationFreshnessTime;
			public uint DefaultRevocationUrlRetrievalTimeout;
			[MarshalAs(UnmanagedType.LPWStr)]
			public string pDefaultSslCtlIdentifier;
			[MarshalAs(UnmanagedType.LPWStr)]
			public string pDefaultSslCtlStoreName;
			public uint DefaultFlags;

			/// <summary>
			/// A zero length returns an empty array without touching pSslHash.
			/// </summary>
			public byte[] GetHashBytes()
			{
				if (SslHashLength == 0)
					return new byte[0];
				var hashBytes = new byte[SslHashLength];
				Marshal.Copy(pSslHash, hashBytes, 0, (int)SslHashLength);
				return hashBytes;
			}
		}

		#endregion
	}
}
