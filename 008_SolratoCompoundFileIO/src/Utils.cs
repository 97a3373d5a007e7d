using System;
using System.Collections.Generic;
using Solrato.CompoundFile.IO;
using System.Security.Cryptography;
using System.Windows.Controls;
using System.Windows;
using System.IO;
using System.Runtime.InteropServices;

namespace Solrato.CompoundFile.IO
{


	/// <summary>	Solrato file information levels.	</summary>
	public enum SolratoFileInformationLevel
	{
		FileHandlerInfo = 0,
		FileHandlerAndApplicationInfo = 1,
		/// <summary>	Request info about results file on table level 1.2.	</summary>
		ResultFileLevel12 = 12,
	}

	/// <summary>	HRESULT result codes.	</summary>
	public enum HRESULT : uint
	{
		/// <summary>	Operation succeeded.	</summary>
		S_OK = 0x00000000U,
		/// <summary>	File not found.	</summary>
		STG_E_FILENOTFOUND = 0x80030002U,
		/// <summary>	Access denied.	</summary>
		STG_E_ACCESSDENIED = 0x80030005U,
		/// <summary>	File already exists.	</summary>
		STG_E_FILEALREADYEXISTS = 0x80030050U,
		/// <summary>	Invalid name.	</summary>
		STG_E_INVALIDNAME = 0x800300FC,
		/// <summary>	Share violation.	</summary>
		STG_E_SHAREVIOLATION = 0x80030020U,
		/// <summary>	Path not found.	</summary>
		STG_E_PATHNOTFOUND = 0x80030003U,
		/// <summary>	Medium full.	</summary>
		STG_E_MEDIUMFULL = 0x80030070U,
		/// <summary>	Storage in use, can't be deleted 	</summary>
		STG_E_INUSE = 0x80030100U,
		/// <summary>	Lock violation. 	</summary>
		STG_E_LOCKVIOLATION = 0x80030021U,
		/// <summary>	Insufficient memory.	</summary>
		STG_E_INSUFFICIENTMEMORY = 0x80030008U,
		/// <summary>	Disk is write protected.	</summary>
		STG_E_DISKISWRITEPROTECTED = 0x80030013U,
		/// <summary>	The location that is referenced in an attempt to seek within the stream cannot be found.	</summary>
		STG_E_SEEKERROR = 0x80030019U,
		/// <summary>	A disk error occurred during a read operation.	</summary>
		STG_E_READFAULT = 0x8003001EU,
		/// <summary>	A disk error occurred during a write operation.	</summary>
		STG_E_WRITEFAULT = 0x8003001DU,
		/// <summary>	Invalid handle value.	</summary>
		STG_E_INVALIDHANDLE = 0x80030006U,
		/// <summary>	Invalid pointer.	</summary>
		STG_E_INVALIDPOINTER = 0x80030009U,
		/// <summary>	One of the parameters is not valid. For example, at least one of the parameters is a NULL pointer.	</summary>
		STG_E_INVALIDPARAMETER = 0x80030057U,
		/// <summary>	An attempt was made to open a storage object with Direct mode, but sharing rights are not STGM_SHARE_EXCLUSIVE.	</summary>
		STG_E_SHAREREQUIRED = 0x80030106U,
		/// <summary>	Operation is not valid since object was reverted.	</summary>
		STG_E_REVERTED = 0x80030102U,
		/// <summary>	One or more of the flags was not valid.	</summary>
		STG_E_INVALIDFLAG = 0x800300FF,
	}

	/// <summary>	Static utility class with some generic methods.	</summary>
	public static class Utils
	{
		/// <summary>	Strip beginning and trailing slashes.	</summary>
		/// 
		/// <param name="s">	String to strip slashes from.	</param>
		/// 
		/// <returns>	Stripped string.	</returns>
		public static string StripBeginningAndTrailingSlashes(string s)
		{
			// Only one leading and one trailing slash are removed. For example, "//a/" becomes
			// "/a".
			if (s.StartsWith("/") || s.StartsWith("\\"))
			{
				s = s.Substring(1, s.Length - 1);
			}
			if (s.EndsWith("/") || s.EndsWith("\\"))
			{
				s = s.Substring(0, s.Length - 1);
			}
			return s;
		}

		/// <summary>	Gets path.	</summary>
		/// 
		/// <exception cref="ArgumentException">	Thrown when '<paramref name="node" />' is null.	</exception>
		/// 
		/// <param name="node">	The node.	</param>
		/// 
		/// <returns>	The path.	</returns>
		public static string GetPath(TreeViewItem node)
		{
			if (node == null)
			{
				throw new ArgumentException("Select a valid element.");
			}
			TreeViewItem parentItem = GetParentItem(node);
			// The root item adds no name, so paths start below it. For example, root > S > x gives
			// "S/x". A header being edited is read from its text box.
			string text = ((parentItem != null) ? (node.Header is TextBox ? ((TextBox)node.Header).Text : node.Header.ToString()) : "");
			if (parentItem != null)
			{
				string path = GetPath(parentItem);
				text = ((path != "") ? (path + "/" + text) : text);
			}
			return text;
		}

		/// <summary>	Query if '<paramref name="root" />' is storage.	</summary>
		/// 
		/// <param name="root">			The root.	</param>
		/// <param name="inPath">	Full pathname of the file.	</param>
		/// 
		/// <returns>	True if storage, false if not.	</returns>
		public static bool IsStorage(CompoundFileStorage root, string inPath)
		{
			bool result = false;
			// An empty path marks the root as a storage. The lookup below still runs and does not
			// reset this result.
			if (inPath == string.Empty)
			{
				result = true;
			}
			string[] pathElements = StripBeginningAndTrailingSlashes(inPath).Split('/');
			List<CompoundFileStorage> openedStorages = new List<CompoundFileStorage>();
			CompoundFileStorage compoundFileStorage = root;
			for (int i = 0; i < pathElements.Length - 1; i++)
			{
				compoundFileStorage.GetSubStorages().TryGetValue(pathElements[i], out compoundFileStorage);
				if (compoundFileStorage == null)
				{
					foreach (CompoundFileStorage opened in openedStorages)
					{
						opened.Close();
					}
					return false;
				}
				compoundFileStorage.Open();
				openedStorages.Add(compoundFileStorage);
			}
			string key = pathElements[pathElements.Length - 1];
			if (compoundFileStorage.GetSubStorages().ContainsKey(key))
			{
				result = true;
			}
			foreach (CompoundFileStorage item in openedStorages)
			{
				item.Close();
			}
			return result;
		}

		/// <summary>	Calculate SHA1.	</summary>
		/// 
		/// <param name="buffer">	The buffer.	</param>
		/// 
		/// <returns>	A string.	</returns>
		public static string CalculateSHA1(byte[] buffer)
		{
			SHA1CryptoServiceProvider sHA1CryptoServiceProvider = new SHA1CryptoServiceProvider();
			byte[] value = sHA1CryptoServiceProvider.ComputeHash(buffer);
			// Gives hyphen-separated uppercase hex, which is only compared with other results of
			// this method.
			return BitConverter.ToString(value);
		}

		/// <summary>	Gets parent item.	</summary>
		/// 
		/// <param name="item">	The item.	</param>
		/// 
		/// <returns>	The parent item.	</returns>
		private static TreeViewItem GetParentItem(TreeViewItem item)
		{
			for (ItemsControl itemsControl = ItemsControl.ItemsControlFromItemContainer(item); itemsControl != null; itemsControl = ItemsControl.ItemsControlFromItemContainer(itemsControl))
			{
				if (itemsControl is TreeViewItem)
				{
					return (TreeViewItem)(object)itemsControl;
				}
			}
			return null;
		}

		/// <summary>	Exception factory.	</summary>
		/// 
		/// <param name="message">				The message.	</param>
		/// <param name="rebuildException">	The rebuild exception.	</param>
		/// 
		/// <returns>	An Exception.	</returns>
		internal static Exception ExceptionFactory(string message, COMException rebuildException)
		{
			// 0x80030002 is STG_E_FILENOTFOUND; only that code becomes ElementNotFoundException.
			if (rebuildException.ErrorCode == unchecked((int)0x80030002))
			{
				return new ElementNotFoundException(message, rebuildException);
			}
			return new CompoundFileException(message, rebuildException);
		}

		/// <summary>	Error code to message.	</summary>
		/// 
		/// <param name="errorCode">	The error code.	</param>
		/// 
		/// <returns>	The given data converted to a string.	</returns>
		internal static string ErrorCodeToMessage(uint errorCode)
		{
			if (Enum.IsDefined(typeof(HRESULT), errorCode))
			{
				return ((HRESULT)errorCode).ToString();
			}
			// Codes not in HRESULT are shown as eight hex digits, for example 0x80030001.
			return $"0x{errorCode:X8}";
		}

		/// <summary>	File access to stgm.	</summary>
		/// 
		/// <param name="access">	The access.	</param>
		/// 
		/// <returns>	An STGM.	</returns>
		internal static STGM FileAccessToStgm(FileAccess access)
		{
			switch (access)
			{
				case FileAccess.Read:
					// Read access maps to STGM.DIRECT. Write and any other value map to READWRITE.
					return STGM.DIRECT;
				case FileAccess.Write:
					return STGM.READWRITE;
				default:
					return STGM.READWRITE;
			}
		}

		/// <summary>	Dump interface.	</summary>
		/// 
		/// <param name="name">				The name.	</param>
		/// <param name="add">				true to add.	</param>
		/// <param name="iUnknownObject">	The unknown object.	</param>
		internal static void DumpInterface(string name, bool add, object iUnknownObject)
		{
		}
	}
}
