using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Solrato.CompoundFile.IO
{
    /// <summary>
    /// (Read) Access to CompoundFiles, simplified by exposing the file as a tree.
    /// Read access to the tree is provided with support for indexers.
    /// </summary>
    public class CompoundFile : CompoundFileBase
    {

        #region Static DLL imports

        [DllImport("ole32.dll")]
        private static extern uint StgCreateStorageEx([MarshalAs(UnmanagedType.LPWStr), In] string pwcsName, STGM grfMode, STGFMT stgfmt, uint grfAttrs, [In] IntPtr pStgOptions, [In] IntPtr reserved2, [In] ref Guid riid, [MarshalAs(UnmanagedType.IUnknown)] out object ppObjectOpen);

        [DllImport("ole32.dll")]
        private static extern int StgIsStorageFile([MarshalAs(UnmanagedType.LPWStr)] string pwcsName);

        [DllImport("ole32.dll")]
        private static extern uint StgOpenStorage([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, IStorage pstgPriority, STGM grfMode, IntPtr snbExclude, uint reserved, out IStorage ppstgOpen);
        #endregion

        #region Standard Solrato stream names
        /// <summary>
        /// Name of stream with identification of the API that generated .spr file.
        /// </summary>
        public const string StreamNameSolratoFileHandlerInfo = "\x03BELVITRA filehandler info";

        /// <summary>
        /// Name of stream with identification of the application generating .spr file.
        /// </summary>
        public const string StreamNameSolratoApplicationInfo = "\x03BELVITRA application info";

        /// <summary>
        /// Name of stream with implicit(!) specification of a .spr file (agreed between Solrato modules).
        /// </summary>
        public const string StreamNameSolratoCompatibilityInfo = "\x03BELVITRA compability info";
        #endregion

        #region Properties

        /// <summary>
        /// Gets the absolute path to the CompoundFile.
        /// </summary>
        public string AbsolutePath { get; private set; }

        /// <summary>
        /// Gets/sets whether the file will be physically on disk, or only a handle created when saving.
        /// </summary>
        protected bool FileExists { get; set; }
        #endregion

        #region Factory methods
        /// <summary>
        /// Opens a compound file.
        /// </summary>
        /// <param name="filename">The filename of the compound file.</param>
        /// <param name="access">The type of file access</param>
        /// <returns></returns>
        public static CompoundFile OpenCompoundFile(string filename, FileAccess access)
        {
            // Throws FileNotFoundException, FileFormatException or CompoundFileException instead
            // of returning null.
            var storageInterface = OpenCompoundFileInterface(filename, access);

            Utils.DumpInterface(null, true, storageInterface);

            return new CompoundFile(storageInterface, filename, access);
        }

        /// <summary>
        /// Creates a compound file.
        /// </summary>
        /// <param name="filename">The filename of the file.</param>
        /// <returns></returns>
        public static CompoundFile CreateCompoundFile(string filename)
        {
            // Any existing file at this path is replaced.
            var storageInterface = CreateCompoundFileInterface(filename);

            Utils.DumpInterface(null, true, storageInterface);

            return new CompoundFile(storageInterface, filename, FileAccess.ReadWrite);
        }
        #endregion

        #region Constructor(s)/destructor(s)
        /// <summary>
        /// [Obsolete] Use static factory methods above.
        /// Initializes a new instance of the <see cref="CompoundFile"/> class.
        /// </summary>
        [Obsolete]
        public CompoundFile(string inAbsolutePath, bool inFileExists)
        {
            AbsolutePath = inAbsolutePath;
            FileExists = inFileExists;
            Name = inAbsolutePath;
            Parent = null;
            Access = FileAccess.ReadWrite; // Maximum possible, as we cant know if we write files later on or not...

            Open();
        }

        /// <summary>
        /// Takes a storage already open, so IsOpen is true and Open returns immediately.
        /// </summary>
        private CompoundFile(IStorage storageInterface, string inAbsolutePath, FileAccess access)
        {
            AbsolutePath = inAbsolutePath;
            Instance = storageInterface;
            Access = access;
            IsOpen = true;
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="CompoundFile"/> class.
        /// </summary>
        ~CompoundFile()
        {
            Close();
        }
        #endregion

        #region CompoundFileBase implementations

        /// <summary>
        /// [Obsolete] - A replacement for the constructor.
        /// </summary>
        public override void Open()
        {
            if (IsOpen)
                return;

            // An existing file is always opened read-write here, regardless of Access. Otherwise
            // the file is created, replacing any file at that path.
            if (FileExists)
                Instance = OpenCompoundFileInterface(AbsolutePath, FileAccess.ReadWrite);
            else
                Instance = CreateCompoundFileInterface(AbsolutePath);

            Utils.DumpInterface(Name, true, Instance);

            IsOpen = true;
        }
        #endregion

        #region static Compound file interface

        private static IStorage OpenCompoundFileInterface(string filename, FileAccess access)
        {
            // Returns 0 only for a compound file. Any other result falls through to the checks
            // below.
            if (StgIsStorageFile(filename) == 0)
            {
                GC.Collect(); // Open/close exclusive CompoundFiles is N O T possible unless you do this between.
                GC.WaitForPendingFinalizers();

                IStorage storageInterface;

                // Exclusive sharing: a second open of the same file fails while this storage is
                // held.
                uint res = StgOpenStorage(filename, null, STGM.SHARE_EXCLUSIVE | Utils.FileAccessToStgm(access), IntPtr.Zero, 0, out storageInterface);

                if (res == 0)
                    return storageInterface;

                throw new CompoundFileException($"\"{filename}\" could not be opened", res);
            }

            // Separates an existing file that is not a compound file from a missing one.
            if (File.Exists(filename))
                throw new FileFormatException($"\"{filename}\" is not a compound file");
            throw new FileNotFoundException(filename);
        }

        private static IStorage CreateCompoundFileInterface(string fileName)
        {
            var iiD = new Guid("0000000B-0000-0000-C000-000000000046"); // Identifier for IStorage
            object oStorage;
            // STGM.CREATE overwrites any existing file. The file is read-write and exclusive until
            // released.
            uint result = StgCreateStorageEx(fileName, STGM.READWRITE | STGM.SHARE_EXCLUSIVE | STGM.CREATE, STGFMT.STGFMT_STORAGE, 0, IntPtr.Zero, IntPtr.Zero, ref iiD, out oStorage);
            switch (result)
            {
                case 0: // Success
                    break;
                default:
                    // Any nonzero result is treated as failure.
                    throw Utils.ExceptionFactory(fileName, new COMException(fileName, (int)result));
            }

            // The cast holds because riid requested IStorage.
            return (IStorage)oStorage;
        }
        #endregion
    }
}
