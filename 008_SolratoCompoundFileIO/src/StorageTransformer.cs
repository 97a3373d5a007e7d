/*
 * Converts compound-file storage trees to and from other forms: WPF tree items, a colour-coded or
 * counted comparison of two trees, folders and files on disk, and edits addressed by "/"-separated
 * paths. Walks visit a storage's streams first and then its sub-storages, opening each element and
 * closing it in a finally block before moving to the next sibling. The path helpers strip one
 * leading and one trailing slash, open each sub-storage named by the path, record it in a list,
 * and close that list after the operation. Renames typed into tree items are reported through the
 * static Rename event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Solrato.CompoundFile.IO
{
	public static class StorageTransformer
	{
		/// <summary>
		/// Adds a child item for every stream and then every sub-storage under treeViewItem,
		/// recursing into each sub-storage while it is open. Each item gets in-place rename
		/// handling from InitEvents.
		/// </summary>
		public static void ToTreeView(CompoundFileStorage compoundFileStorage, TreeViewItem treeViewItem)
		{
			if (compoundFileStorage == null || treeViewItem == null)
			{
				throw new ArgumentNullException("Null argument");
			}
			foreach (CompoundFileStream stream in compoundFileStorage.GetStreams().Values)
			{
				TreeViewItem item = null;
				try
				{
					// Each stream is open only while its item is added, and it is closed in
					// finally even if item creation fails.
					stream.Open();
					item = new TreeViewItem();
					InitEvents(stream.Name, item);
					treeViewItem.Items.Add(item);
				}
				finally
				{
					stream.Close();
				}
			}
			foreach (CompoundFileStorage subStorage in compoundFileStorage.GetSubStorages().Values)
			{
				TreeViewItem storageItem = null;
				try
				{
					subStorage.Open();
					storageItem = new TreeViewItem();
					InitEvents(subStorage.Name, storageItem);
					treeViewItem.Items.Add(storageItem);
					ToTreeView(subStorage, storageItem);
				}
				finally
				{
					subStorage.Close();
				}
			}
		}

		/// <summary>
		/// Builds items for the elements of second and colours each stream against the same-named
		/// stream in first. Green means the SHA1 of the content matches and first holds the same
		/// name at the same position. Dark orange means the content matches but the position
		/// differs, and red means the content differs. The default colour means first is null or
		/// has no such stream.
		/// </summary>
		public static void ToValidationTreeView(CompoundFileStorage first, CompoundFileStorage second, TreeViewItem treeViewItem)
		{
			if (second == null || treeViewItem == null)
			{
				throw new ArgumentNullException("Null argument");
			}
			foreach (CompoundFileStream stream in second.GetStreams().Values)
			{
				TreeViewItem item = null;
				CompoundFileStream other = null;
				try
				{
					stream.Open();
					item = new TreeViewItem();
					string name = stream.Name;
					item.Header = name;
					if (first != null && first.GetStreams().ContainsKey(name))
					{
						other = first.GetStreams()[name];
						if (Utils.CalculateSHA1(other.ReadAll()).Equals(Utils.CalculateSHA1(stream.ReadAll())))
						{
							// Example: if "A" sits at position 0 in second and first's element 0
							// is also "A", the match counts as positional; the Count check keeps
							// the lookup in first within range.
							int index = second.GetStreams().IndexOfKey(name);
							if (first.GetStreams().Count > index && first.GetStreams()[index].Name.Equals(second.GetStreams()[index].Name))
							{
								item.Foreground = Brushes.Green;
							}
							else
							{
								item.Foreground = Brushes.DarkOrange;
							}
						}
						else
						{
							item.Foreground = Brushes.Red;
						}
					}
					treeViewItem.Items.Add(item);
				}
				finally
				{
					// The counterpart from first was opened by ReadAll, so it is closed here as
					// well.
					if (other != null && other.IsOpen)
					{
						other.Close();
					}
					stream.Close();
				}
			}
			foreach (CompoundFileStorage subStorage in second.GetSubStorages().Values)
			{
				TreeViewItem storageItem = null;
				CompoundFileStorage otherStorage = null;
				try
				{
					subStorage.Open();
					storageItem = new TreeViewItem();
					string storageName = subStorage.Name;
					storageItem.Header = storageName;
					// A sub-storage present in first is coloured green without comparing content
					// and is recursed with its counterpart. Otherwise the recursion passes null,
					// so every element below keeps the default colour.
					if (first != null && first.GetSubStorages().ContainsKey(storageName))
					{
						storageItem.Foreground = Brushes.Green;
						treeViewItem.Items.Add(storageItem);
						otherStorage = first.GetSubStorages()[storageName];
						otherStorage.Open();
						ToValidationTreeView(otherStorage, subStorage, storageItem);
					}
					else
					{
						treeViewItem.Items.Add(storageItem);
						ToValidationTreeView(null, subStorage, storageItem);
					}
				}
				finally
				{
					if (otherStorage != null && otherStorage.IsOpen)
					{
						otherStorage.Close();
					}
					subStorage.Close();
				}
			}
		}

		/// <summary>
		/// Opens both roots if needed and stores the element count of first in
		/// TotalNumElementsFile2. It then walks second and classifies its elements against first
		/// into the Statistics counters.
		/// </summary>
		public static Statistics CompareCompound(CompoundFileStorage first, CompoundFileStorage second)
		{
			if (first == null || second == null)
			{
				throw new ArgumentNullException("Null argument");
			}
			if (!first.IsOpen)
			{
				first.Open();
			}
			if (!second.IsOpen)
			{
				second.Open();
			}
			Statistics statistics = new Statistics();
			statistics.TotalNumElementsFile2 = NumOfElements(first);
			RecursiveCompareCompound(first, second, statistics);
			return statistics;
		}

		private static int NumOfElements(CompoundFileStorage compoundFileStorage)
		{
			if (compoundFileStorage == null)
			{
				throw new ArgumentNullException("Null argument");
			}
			compoundFileStorage.Open();
			int i = 0;
			RecursiveNumOfElements(compoundFileStorage, ref i);
			return i;
		}

		/// <summary>
		/// Adds every stream and every sub-storage at each level; for example, a root with 2
		/// streams and one sub-storage holding 3 streams gives 2 + 1 + 3 = 6.
		/// </summary>
		private static void RecursiveNumOfElements(CompoundFileStorage compoundFileStorage, ref int i)
		{
			i += compoundFileStorage.GetStreams().Count;
			foreach (CompoundFileStorage subStorage in compoundFileStorage.GetSubStorages().Values)
			{
				try
				{
					subStorage.Open();
					i++;
					RecursiveNumOfElements(subStorage, ref i);
				}
				finally
				{
					subStorage.Close();
				}
			}
		}

		/// <summary>
		/// Streams follow the same rules as ToValidationTreeView: ExactMatch for equal content at
		/// the same position, Match for equal content elsewhere, Corrupt for different content, and
		/// Unique when first lacks the name.
		/// </summary>
		private static void RecursiveCompareCompound(CompoundFileStorage first, CompoundFileStorage second, Statistics stat)
		{
			foreach (CompoundFileStream stream in second.GetStreams().Values)
			{
				CompoundFileStream compoundFileStream = null;
				try
				{
					stream.Open();
					string name = stream.Name;
					if (first != null && first.GetStreams().ContainsKey(name))
					{
						compoundFileStream = first.GetStreams()[name];
						if (Utils.CalculateSHA1(compoundFileStream.ReadAll()).Equals(Utils.CalculateSHA1(stream.ReadAll())))
						{
							int index = second.GetStreams().IndexOfKey(name);
							if (first.GetStreams().Count > index && first.GetStreams()[index].Name.Equals(second.GetStreams()[index].Name))
							{
								stat.ExactMatch++;
							}
							else
							{
								stat.Match++;
							}
						}
						else
						{
							stat.Corrupt++;
						}
					}
					else
					{
						stat.Unique++;
					}
				}
				finally
				{
					if (compoundFileStream != null && compoundFileStream.IsOpen)
					{
						compoundFileStream.Close();
					}
					stream.Close();
				}
			}
			foreach (CompoundFileStorage subStorage in second.GetSubStorages().Values)
			{
				CompoundFileStorage compoundFileStorage = null;
				try
				{
					subStorage.Open();
					string storageName = subStorage.Name;
					if (first != null && first.GetSubStorages().ContainsKey(storageName))
					{
						// A same-named sub-storage counts as ExactMatch on its name alone. An
						// unmatched one counts as Unique and is walked with null, so each element
						// beneath it also counts as Unique.
						stat.ExactMatch++;
						compoundFileStorage = first.GetSubStorages()[storageName];
						compoundFileStorage.Open();
						RecursiveCompareCompound(compoundFileStorage, subStorage, stat);
					}
					else
					{
						stat.Unique++;
						RecursiveCompareCompound(null, subStorage, stat);
					}
				}
				finally
				{
					if (compoundFileStorage != null && compoundFileStorage.IsOpen)
					{
						compoundFileStorage.Close();
					}
					subStorage.Close();
				}
			}
		}

		public static void ToDirectory(CompoundFileStorage compoundFileStorage, string dir)
		{
			if (compoundFileStorage == null || dir.Trim() == string.Empty)
			{
				throw new ArgumentNullException("Invalid argument");
			}
			compoundFileStorage.Open();
			// The root CompoundFile writes straight into dir. Each sub-storage gets a subfolder
			// named after it, and that subfolder must resolve inside dir.
			string targetDir = ((compoundFileStorage is CompoundFile) ? dir : (dir + "\\" + compoundFileStorage.Name));
			if (!(compoundFileStorage is CompoundFile))
			{
				EnsureWithinDirectory(dir, targetDir);
			}
			foreach (CompoundFileStream stream in compoundFileStorage.GetStreams().Values)
			{
				try
				{
					stream.Open();
					string name = stream.Name;
					// The control character U+0003 becomes "@3", which FromFile turns back. Other
					// characters not allowed in file names or paths are removed, so "a:b" becomes
					// "ab".
					name = name.Replace("\u0003", "@3");
					string invalidChars = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());
					for (int i = 0; i < invalidChars.Length; i++)
					{
						char c = invalidChars[i];
						name = name.Replace(c.ToString(), "");
					}
					EnsureWithinDirectory(targetDir, targetDir + "\\" + name);
					// The folder is created only when a stream is written, so a storage with no
					// streams anywhere beneath it produces no folder.
					if (!Directory.Exists(targetDir))
					{
						Directory.CreateDirectory(targetDir);
					}
					using (BinaryWriter binaryWriter = new BinaryWriter(File.Open(targetDir + "\\" + name, FileMode.Create)))
					{
						// ReadAll drops the trailing byte that WriteAll added.
						byte[] content = stream.ReadAll();
						binaryWriter.Write(content);
					}
				}
				finally
				{
					stream.Close();
				}
			}
			foreach (CompoundFileStorage subStorage in compoundFileStorage.GetSubStorages().Values)
			{
				try
				{
					subStorage.Open();
					ToDirectory(subStorage, targetDir);
				}
				finally
				{
					subStorage.Close();
				}
			}
		}

		/// <summary>
		/// Every path element but the last names a sub-storage, and the last names a stream in it.
		/// For example, "/S/Data" opens S and exports Data into dir under its sanitized name.
		/// </summary>
		public static void ToFile(CompoundFileStorage root, string inPath, string dir)
		{
			if (root == null || dir.Trim() == string.Empty)
			{
				throw new ArgumentNullException("Invalid argument");
			}
			string[] pathElements = Utils.StripBeginningAndTrailingSlashes(inPath).Split('/');
			List<CompoundFileStorage> openedStorages = new List<CompoundFileStorage>();
			CompoundFileStorage storage = root;
			for (int i = 0; i < pathElements.Length - 1; i++)
			{
				// TryGetValue leaves storage null on failure, and the exception stops the walk
				// before that null is used.
				if (!storage.GetSubStorages().TryGetValue(pathElements[i], out storage))
				{
					throw new FileNotFoundException("Storage not found: " + pathElements[i]);
				}
				storage.Open();
				openedStorages.Add(storage);
			}
			string streamName = pathElements[pathElements.Length - 1];
			if (storage.GetStreams().ContainsKey(streamName))
			{
				string fileName = streamName;
				string invalidChars = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());
				for (int j = 0; j < invalidChars.Length; j++)
				{
					char c = invalidChars[j];
					fileName = fileName.Replace(c.ToString(), "");
				}
				EnsureWithinDirectory(dir, dir + "\\" + fileName);
				CompoundFileStream compoundFileStream = storage.GetStreams()[storage.GetStreams().IndexOfKey(streamName)];
				compoundFileStream.Open();
				using (BinaryWriter binaryWriter = new BinaryWriter(File.Open(dir + "\\" + fileName, FileMode.Create)))
				{
					byte[] content = compoundFileStream.ReadAll();
					binaryWriter.Write(content);
				}
				compoundFileStream.Close();
			}
			else
			{
				throw new FileNotFoundException("Stream not found: " + streamName);
			}
			foreach (CompoundFileStorage item in openedStorages)
			{
				item.Close();
			}
		}

		public static void FromFile(CompoundFileStorage compoundFileStorage, string path)
		{
			if (!File.Exists(path))
			{
				throw new FileNotFoundException(path);
			}
			FileStream fileStream = null;
			CompoundFileStream compoundFileStream = null;
			try
			{
				compoundFileStorage.Open();
				string fileName = Path.GetFileName(path);
				// Names longer than 30 characters are cut to their first 31, so a 40-character
				// name keeps 31 characters. "@3" is then mapped back to U+0003 to reverse
				// ToDirectory.
				string streamName = ((fileName.Length > 30) ? fileName.Substring(0, 31) : fileName);
				streamName = streamName.Replace("@3", "\u0003");
				fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
				int arrayLength = (int)fileStream.Length;
				byte[] content = new byte[arrayLength];
				int totalRead;
				int bytesRead;
				// Read may return fewer bytes than requested, so the loop repeats until Read
				// returns 0.
				for (totalRead = 0; (bytesRead = fileStream.Read(content, totalRead, arrayLength - totalRead)) > 0; totalRead += bytesRead)
				{
				}
				// The new stream is filled through WriteAll, so it stores the file bytes plus the
				// trailing zero byte.
				compoundFileStream = compoundFileStorage.CreateStream(streamName);
				compoundFileStream.WriteAll(content);
			}
			finally
			{
				if (fileStream != null)
				{
					fileStream.Close();
				}
				if (compoundFileStream != null)
				{
					compoundFileStream.Close();
				}
			}
		}

		/// <summary>
		/// Files in the folder become streams of compoundFileStorage. Each subfolder becomes a
		/// sub-storage through FromDirectory, which calls back here, so the whole folder tree is
		/// copied.
		/// </summary>
		public static void FromDirectoryContent(CompoundFileStorage compoundFileStorage, string directoryPath)
		{
			if (!Directory.Exists(directoryPath))
			{
				throw new FileNotFoundException("Directory does not exist.");
			}
			string[] files = Directory.GetFiles(directoryPath);
			foreach (string file in files)
			{
				if (File.Exists(file))
				{
					FromFile(compoundFileStorage, file);
				}
			}
			string[] directories = Directory.GetDirectories(directoryPath);
			foreach (string path in directories)
			{
				FromDirectory(compoundFileStorage, path);
			}
		}

		public static void FromDirectory(CompoundFileStorage compoundFileStorage, string path)
		{
			if (!Directory.Exists(path))
			{
				throw new FileNotFoundException("Directory does not exist.");
			}
			CompoundFileStorage subStorage = null;
			try
			{
				compoundFileStorage.Open();
				// The sub-storage takes the folder's last name segment, so "C:\in\Data" gives
				// "Data".
				subStorage = compoundFileStorage.CreateSubStorage(Path.GetFileName(path));
				FromDirectoryContent(subStorage, path);
			}
			finally
			{
				if (subStorage != null)
				{
					subStorage.Close();
				}
			}
		}

		/// <summary>
		/// Starts with an empty handler, so raising the event needs no subscriber.
		/// </summary>
		public static event RenameHandler Rename = delegate
		{
		};

		public static void RenameElementHelper(CompoundFileStorage root, string inPath, string newName)
		{
			if (inPath == null || newName == null)
			{
				throw new ArgumentNullException("Argument null.");
			}
			// Runs the finalizers of unreferenced wrappers first, so their COM objects are
			// released before the element is renamed.
			GC.Collect();
			GC.WaitForPendingFinalizers();
			string trimmedPath = Utils.StripBeginningAndTrailingSlashes(inPath);
			string[] pathElements = trimmedPath.Split('/');
			if (trimmedPath == string.Empty)
			{
				throw new ArgumentException("Can't remove root storage.");
			}
			List<CompoundFileStorage> openedStorages = new List<CompoundFileStorage>();
			CompoundFileStorage storage = root;
			for (int i = 0; i < pathElements.Length - 1; i++)
			{
				storage.GetSubStorages().TryGetValue(pathElements[i], out storage);
				if (storage == null)
				{
					throw new FileNotFoundException(pathElements[i]);
				}
				storage.Open();
				openedStorages.Add(storage);
			}
			string elementName = pathElements[pathElements.Length - 1];
			// A name that matches a sub-storage is renamed as a storage; any other name goes to
			// RenameStream.
			if (storage.GetSubStorages().ContainsKey(elementName))
			{
				storage.RenameStorage(elementName, newName);
			}
			else
			{
				storage.RenameStream(elementName, newName);
			}
			foreach (CompoundFileStorage item in openedStorages)
			{
				item.Close();
			}
		}

		public static void AddFileHelper(CompoundFileStorage root, string inPath, string filePath)
		{
			if (root == null || inPath == null || filePath == null)
			{
				throw new ArgumentNullException("Argument null.");
			}
			string trimmedPath = Utils.StripBeginningAndTrailingSlashes(inPath);
			string[] pathElements = trimmedPath.Split('/');
			List<CompoundFileStorage> openedStorages = new List<CompoundFileStorage>();
			CompoundFileStorage storage = root;
			// Here the whole path names the target storage, so every element is walked, and an
			// empty path targets root.
			if (!(trimmedPath == string.Empty))
			{
				for (int i = 0; i < pathElements.Length; i++)
				{
					storage.GetSubStorages().TryGetValue(pathElements[i], out storage);
					if (storage == null)
					{
						throw new FileNotFoundException(filePath);
					}
					storage.Open();
					openedStorages.Add(storage);
				}
			}
			FromFile(storage, filePath);
			foreach (CompoundFileStorage item in openedStorages)
			{
				item.Close();
			}
		}

		public static void AddDirHelper(CompoundFileStorage root, string inPath, string dirPath)
		{
			if (root == null || inPath == null || dirPath == null)
			{
				throw new ArgumentNullException("Argument null.");
			}
			string trimmedPath = Utils.StripBeginningAndTrailingSlashes(inPath);
			string[] pathElements = trimmedPath.Split('/');
			List<CompoundFileStorage> openedStorages = new List<CompoundFileStorage>();
			CompoundFileStorage storage = root;
			if (trimmedPath != string.Empty)
			{
				for (int i = 0; i < pathElements.Length; i++)
				{
					storage.GetSubStorages().TryGetValue(pathElements[i], out storage);
					if (storage == null)
					{
						throw new FileNotFoundException();
					}
					storage.Open();
					openedStorages.Add(storage);
				}
			}
			// Uses the same walk as AddFileHelper, then imports the folder as a new sub-storage of
			// the target.
			FromDirectory(storage, dirPath);
			foreach (CompoundFileStorage item in openedStorages)
			{
				item.Close();
			}
		}

		public static void DeleteElementHelper(CompoundFileStorage root, string inPath)
		{
			if (inPath == null)
			{
				throw new ArgumentNullException("Argument null.");
			}
			string trimmedPath = Utils.StripBeginningAndTrailingSlashes(inPath);
			string[] pathElements = trimmedPath.Split('/');
			if (trimmedPath == string.Empty)
			{
				throw new ArgumentException("Can't remove root storage.");
			}
			List<CompoundFileStorage> openedStorages = new List<CompoundFileStorage>();
			CompoundFileStorage storage = root;
			for (int i = 0; i < pathElements.Length - 1; i++)
			{
				storage.GetSubStorages().TryGetValue(pathElements[i], out storage);
				if (storage == null)
				{
					throw new FileNotFoundException();
				}
				storage.Open();
				openedStorages.Add(storage);
			}
			string elementName = pathElements[pathElements.Length - 1];
			// If the last name matches neither a sub-storage nor a stream, nothing is deleted and
			// no exception is raised.
			if (storage.GetSubStorages().ContainsKey(elementName))
			{
				storage.DeleteSubStorage(elementName);
			}
			else if (storage.GetStreams().ContainsKey(elementName))
			{
				storage.DeleteStream(elementName);
			}
			foreach (CompoundFileStorage item in openedStorages)
			{
				item.Close();
			}
		}

		private static void EnsureWithinDirectory(string baseDir, string path)
		{
			// The base gets exactly one trailing separator, so a sibling with a longer name fails
			// the prefix test. For example, base "C:\out" accepts "C:\out\a" but rejects
			// "C:\outside\a". The comparison ignores case.
			string basePath = Path.GetFullPath(baseDir).TrimEnd('\\', '/') + "\\";
			string fullPath = Path.GetFullPath(path);
			if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
			{
				throw new IOException("Element name not valid for export: " + path);
			}
		}

		/// <summary>
		/// Shows name as the header. F2 or a double-click on the selected item swaps the header for
		/// a TextBox and saves the current text in its Tag as the old name.
		/// </summary>
		private static void InitEvents(string name, TreeViewItem item)
		{
			item.Header = name;
			TextBox textBox = new TextBox
			{
				Text = name,
				FontWeight = FontWeights.Normal
			};
			textBox.KeyDown += delegate(object o, System.Windows.Input.KeyEventArgs e)
			{
				if (e.Key == System.Windows.Input.Key.Return)
				{
					// The header is set back to the old name before Utils.GetPath runs, so the
					// event's Path ends with the old name. If the text is unchanged, only the
					// header is restored. Otherwise the new name goes into the header and the
					// event is raised with a null sender.
					item.Header = textBox.Tag;
					if (Rename != null && !item.Header.ToString().Equals(textBox.Text))
					{
						RenameEventArgs renameEventArgs = new RenameEventArgs
						{
							Path = Utils.GetPath(item),
							OldName = Convert.ToString(textBox.Tag),
							NewName = textBox.Text,
							Item = item,
							TextBox = textBox
						};
						name = textBox.Text;
						item.Header = textBox.Text;
						Rename(null, renameEventArgs);
					}
				}
			};
			item.KeyDown += delegate(object o, System.Windows.Input.KeyEventArgs e)
			{
				if (item.IsSelected && e.Key == System.Windows.Input.Key.F2)
				{
					textBox.Tag = textBox.Text;
					item.Header = textBox;
				}
			};
			item.MouseDoubleClick += delegate(object o, System.Windows.Input.MouseButtonEventArgs e)
			{
				if (item.IsSelected)
				{
					textBox.Tag = textBox.Text;
					item.Header = textBox;
				}
			};
		}

		/// <summary>
		/// Returns the lines of the stream at the path, split by ReadAllLines, which drops the
		/// trailing byte. A missing storage or stream raises IOException.
		/// </summary>
		public static IList<string> LoadTextHelper(CompoundFileStorage root, string inPath)
		{
			if (root == null || inPath == null)
			{
				throw new ArgumentNullException("Argument null.");
			}
			IList<string> result = null;
			string[] pathElements = Utils.StripBeginningAndTrailingSlashes(inPath).Split('/');
			List<CompoundFileStorage> openedStorages = new List<CompoundFileStorage>();
			CompoundFileStorage storage = root;
			for (int i = 0; i < pathElements.Length - 1; i++)
			{
				storage.GetSubStorages().TryGetValue(pathElements[i], out storage);
				if (storage == null)
				{
					throw new IOException("Not a valid path");
				}
				storage.Open();
				openedStorages.Add(storage);
			}
			string key = pathElements[pathElements.Length - 1];
			storage.GetStreams().TryGetValue(key, out var stream);
			if (stream != null)
			{
				stream.Open();
				result = stream.ReadAllLines();
				stream.Close();
			}
			else
			{
				throw new IOException("Select an existing stream.");
			}
			foreach (CompoundFileStorage item in openedStorages)
			{
				item.Close();
			}
			return result;
		}

		public static void SaveTextHelper(CompoundFileStorage root, string inPath, string text)
		{
			if (root == null || inPath == null || text == null)
			{
				throw new ArgumentNullException("Argument null.");
			}
			string[] pathElements = Utils.StripBeginningAndTrailingSlashes(inPath).Split('/');
			List<CompoundFileStorage> openedStorages = new List<CompoundFileStorage>();
			CompoundFileStorage storage = root;
			for (int i = 0; i < pathElements.Length - 1; i++)
			{
				storage.GetSubStorages().TryGetValue(pathElements[i], out storage);
				if (storage == null)
				{
					throw new IOException("Not a valid path");
				}
				storage.Open();
				openedStorages.Add(storage);
			}
			string streamName = pathElements[pathElements.Length - 1];
			// Only existing streams are edited. The stream is deleted, recreated under the same
			// name, and filled with the text in windows-1252 plus the trailing zero byte.
			if (storage.GetStreams().ContainsKey(streamName))
			{
				storage.DeleteStream(streamName);
				CompoundFileStream compoundFileStream = storage.CreateStream(streamName);
				compoundFileStream.Open();
				compoundFileStream.WriteAllText(text);
				compoundFileStream.Close();
			}
			else
			{
				throw new IOException("Select a stream for edit.");
			}
			foreach (CompoundFileStorage item in openedStorages)
			{
				item.Close();
			}
		}

		public static void CreateStorageHelper(CompoundFileStorage root, string inPath, string name)
		{
			string trimmedPath = Utils.StripBeginningAndTrailingSlashes(inPath);
			List<CompoundFileStorage> openedStorages = new List<CompoundFileStorage>();
			CompoundFileStorage storage = root;
			// As in AddFileHelper, the whole path names the parent storage, and an empty path
			// means root.
			if (trimmedPath != "")
			{
				string[] pathElements = trimmedPath.Split('/');
				for (int i = 0; i < pathElements.Length; i++)
				{
					storage.GetSubStorages().TryGetValue(pathElements[i], out storage);
					if (storage == null)
					{
						throw new IOException("Not a valid storage.");
					}
					storage.Open();
					openedStorages.Add(storage);
				}
			}
			storage.CreateSubStorage(name);
			foreach (CompoundFileStorage item in openedStorages)
			{
				item.Close();
			}
		}

		public static void CreateStreamHelper(CompoundFileStorage root, string inPath, string name)
		{
			// Rejects a null or blank name before walking to the parent storage the same way
			// CreateStorageHelper does.
			if (root == null || name == null || name.Trim() == string.Empty)
			{
				throw new ArgumentNullException("Invalid argument");
			}
			string trimmedPath = Utils.StripBeginningAndTrailingSlashes(inPath);
			List<CompoundFileStorage> openedStorages = new List<CompoundFileStorage>();
			CompoundFileStorage storage = root;
			if (trimmedPath != "")
			{
				string[] pathElements = trimmedPath.Split('/');
				for (int i = 0; i < pathElements.Length; i++)
				{
					storage.GetSubStorages().TryGetValue(pathElements[i], out storage);
					if (storage == null)
					{
						throw new IOException("Not a valid storage.");
					}
					storage.Open();
					openedStorages.Add(storage);
				}
			}
			storage.CreateStream(name);
			foreach (CompoundFileStorage item in openedStorages)
			{
				item.Close();
			}
		}
	}
}
