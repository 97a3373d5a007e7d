using System;
using System.Linq;
using System.Text;

namespace Solrato.Platform20.Control.MethodRun
{
    /// <summary>
    /// Structure in a .ini file, a [keyname]=value.
    /// However, it is also a structure of a line, may not
    /// be have a recorded name, but does have a key.
    /// </summary>
    class IniKey
    {
        string _name;
        string _content;
        /// <summary>
        /// Public field set by the section's getters; it is the only mutable state on a key.
        /// </summary>
        public bool HasBeenUsed;

        public IniKey(string name, string content)
        {
            _name = name;
            _content = content;
            HasBeenUsed = false;
        }

        public IniKey(string definitionLine)
        {
            HasBeenUsed = false;
            // Splits at the first '=' only; with empty pieces removed, "a==b" gives name "a" and
            // content "=b".
            string[] components = definitionLine.Split(Common.EqualCharacterArray, 2, StringSplitOptions.RemoveEmptyEntries);
            if (components.Length == 2)
            {
                _name = components[0];
                _content = components[1];
            }
            else
            {
                // "key=" keeps the key with empty content; a line starting with '=' falls through
                // and is stored whole as a nameless line.
                if (definitionLine.EndsWith("=", StringComparison.Ordinal))   // adding additional '='s is trouble
                {
                    _name = components[0];
                    _content = "";
                }
                else
                    _content = definitionLine;
            }
        }

        /// <summary>
        /// It is allowed to have a line without a key.
        /// Such lines can't be retrieved with queries, only as a line.
        /// </summary>
        public string Name { get { return _name; } }
        /// <summary>
        /// The string after the '=' in the string.
        /// </summary>
        public string Content { get { return _content; } }

        /// <summary>
        /// Text version ot the line
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // Nameless or whitespace-named lines are written back without '='.
            if (!String.IsNullOrWhiteSpace(_name))
            {
                sb.Append(_name);
                sb.Append('=');
            }
            sb.Append(_content);
            return sb.ToString();
        }

        public IniKey Clone()
        {
            return (IniKey)MemberwiseClone();  // this is a narrow class, not a derived class, so MemberwiseClone is fine.
        }
    }
}
