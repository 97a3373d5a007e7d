/*
 * A named node in a report tree holding child folders and values in the order they were added.
 * Both are exposed as sequences and grow only through AddFolder and AddValue.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Control.Interfaces
{
    public class ReportFolder
    {
        public string Name { get; private set; }

        public IEnumerable<ReportFolder> Folders
        {
            get { return _folders; }
        }

        public IEnumerable<ReportValue> Values
        {
            get { return _values; }
        }

        /// <summary>
        /// The lists are created with the object, so Folders and Values are never null, only empty.
        /// </summary>
        private readonly List<ReportFolder> _folders = new List<ReportFolder>();
        private readonly List<ReportValue> _values = new List<ReportValue>();

        public ReportFolder(string name)
        {
            Name = name;
        }

        public void AddValue(ReportValue value)
        {
            _values.Add(value);
        }

        public void AddFolder(ReportFolder folder)
        {
            _folders.Add(folder);
        }
    }
}
