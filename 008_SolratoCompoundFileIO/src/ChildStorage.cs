using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Solrato.CompoundFile.IO
{
    /// <summary>
    /// A storage nested inside a parent CompoundFileStorage. It is opened through the parent's
    /// IStorage instance, so the parent must be open first.
    /// </summary>
    public class ChildStorage : CompoundFileStorage
    {
        #region Constructor(s)

        /// <summary>
        /// Records only the name. Instance stays unset until Open succeeds.
        /// </summary>
        public ChildStorage(CompoundFileStorage inParent, string inStorageName, FileAccess access = FileAccess.ReadWrite)
        {
            Parent = inParent;
            Name = inStorageName;
            Access = access;
        }

        /// <summary>
        /// Wraps a storage that is already open, so a later Open returns at once.
        /// </summary>
        public ChildStorage(CompoundFileStorage myParent, IStorage storage, string name, FileAccess access)
        {
            Parent = myParent;
            Instance = storage;
            Name = name;
            Access = access;
            IsOpen = true;
        }
        #endregion

        ~ChildStorage()
        {
            Close();
        }

        public override void Open()
        {
            if(IsOpen) return; // Dont try to open an open storage.

            // At most two attempts. The first failure forces a collection and retries; the second
            // is rethrown through Utils.ExceptionFactory.
            for (int i = 0; i < 2; i++)
            {
                try
                {
                    IStorage storage;

                    // Exclusive share mode: opening the same child again while this one holds it
                    // fails.
                    Parent.Instance.OpenStorage(Name, null, (uint)STGM.SHARE_EXCLUSIVE | (uint)Utils.FileAccessToStgm(Access), IntPtr.Zero, 0, out storage);

                    Instance = storage;
                    IsOpen = true;
                   
                    break;
                }
                catch (COMException e)
                {
                    if (i == 0)
                    {
                        // Try again, cause:
                        // When the same compound file is opened and closed multiple times in sequence,
                        // the file may not be physically closed even after a call to Marshal.ReleaseComObject
                        // has been made and the references go to null. In such a case you will
                        // likely to encounter a falsely reported 'File in use' exception when trying to open the file
                        // (now and or a second time). As a remedy, you could periodically perform a manual
                        // garbage collection to force a physical release of the affected COM object.
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                    }
                    else
                        throw Utils.ExceptionFactory(Name, e);
                }
            }
        }
    }
}
