/*
 * Abstract base for editable models: subclasses supply cloning, equality against another
 * ModelBase, and Open and Save that report success as bool. Dispose calls Dispose(true) and then
 * suppresses finalization.
 */
using System;

namespace Solrato.Platform20.Common.AssayManagement.Models
{
    public abstract class ModelBase : IDisposable, ICloneable, IEquatable<ModelBase>
    {
        public abstract object Clone();
        public abstract bool Equals(ModelBase other);
        public abstract bool Open();
        public abstract bool Save();

        #region IDisposable Support

        private bool _disposed;

        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only records that disposal happened. The flag is private, so overriding classes cannot
        /// read it and need their own guard if they release resources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                _disposed = true;
            }
        }

        #endregion
    }
}
