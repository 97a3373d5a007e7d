/*
 * Reads a whole INI-style file in the constructor into a lookup of header/key pairs, then closes
 * the file. Later GetSetting and ContainsHeader calls only consult memory, and they compare
 * headers and keys in upper case.
 */
using System.IO;
using System;
using System.Collections.Generic;

namespace DipCheck {
    public class IniParser {

        private StreamReader _myReader;
        private Dictionary<string, string> _map;
        private List<string> _headers;
        public List<string> _data;

        protected bool disposed;

        public IniParser(string file) {
            _map = new Dictionary<string, string>();
            _headers = new List<string>();
            _data = new List<string>();
            disposed = false;
            _myReader = new StreamReader(file);
            MapSettings();
            _myReader.Close();
        }

        private void MapSettings() {
            string line = _myReader.ReadLine();
            string curentHeader = "";

            while (line != null) {
                // Any line containing '[' is a header; its first and last characters are cut off,
                // so "[Data]" becomes "DATA". Keys that come before the first header are stored
                // under an empty header, as "/KEY".
                if (line.Contains("[")) {
                    curentHeader = line.Substring(1, line.Length - 2).ToUpper();
                    _headers.Add(curentHeader);
                } else {
                    var keyValue = line.Split(new[] { '=' }, 2);
                    if (keyValue.Length < 2) {
                        // Lines without '=', blank ones included, are kept in order in _data.
                        _data.Add(line);
                    } else {
                        // A key repeated under the same header throws. All text after the
                        // first '=' is kept as the value.
                        _map.Add(curentHeader + "/" + keyValue[0].Trim().ToUpper(), keyValue[1].Trim());
                    }
                }
                line = _myReader.ReadLine();
            }
        }

        public string GetSetting(string header, string id) {
            string returnValue;
            // Header and id are trimmed and upper-cased the same way as when they were stored; a
            // missing key gives null.
            string key = header.Trim().ToUpper() + "/" + id.Trim().ToUpper();
            if (_map.ContainsKey(key)) {
                returnValue = _map[key];
            } else {
                returnValue = null;
            }

            return returnValue;
        }

        public bool ContainsHeader(string header) {
            return _headers.Contains(header.Trim().ToUpper());
        }

    }
}
