/*
 * Applies "key=value" lines of instrument output to a Settings object through one delegate per
 * key, then reports which required keys were never seen. Register keys with AddMapKey or
 * AddOptionalMapKey before feeding output to MapInstrumentOutput. Each matching line runs its
 * delegate and marks the item mapped. Lines without '=' and unregistered keys are skipped.
 * IsAllMapped and GetMissingValues read those flags, and optional items count as satisfied whether
 * seen or not. Flags are never cleared, so results cover all output fed so far.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace DipCheck
{
    public class InstrumentMapItem
    {
        private string _Key;      
        private bool _IsMapped;
        private bool _IsOptional;
        readonly private Action<Settings, string> _mapper;

        public string Key {
            get { return _Key; }
        }

        public bool IsMapped {
            get { return _IsMapped; }
            set { _IsMapped = value; }
        }

        public bool IsOptional {
            get { return _IsOptional; }
            set { _IsOptional = value; }
        }



        public bool IsMappedOrOptional {
            get {
                return IsMapped || IsOptional;
            }
        }


        public InstrumentMapItem(string key, Action<Settings, string> mapper){
            IsMapped = false;
            IsOptional = false;
            _Key = key;
            _mapper = mapper;   
        }

        public void MapValue(Settings s, string value) {
            _mapper.Invoke(s, value);
            // Set only after the delegate returns, so a delegate that throws leaves the item
            // unmapped.
            IsMapped = true;
        }


    }

    public class InstrumentValueMapper
    {
        private Dictionary<string, InstrumentMapItem> _map;

        public InstrumentValueMapper()
        {
            // Keys match ignoring case, so "AdRowWidth" and "adrowwidth" are one key and
            // registering both makes Add throw.
            this._map = new Dictionary<string, InstrumentMapItem>( StringComparer.OrdinalIgnoreCase); 
        }

        public void AddMapKey(string key, Action<Settings,string> mapper){
            this._map.Add(key, new InstrumentMapItem(key, mapper) );
        }

        public void AddOptionalMapKey(string key, Action<Settings, string> mapper) {
            InstrumentMapItem tmp = new InstrumentMapItem(key, mapper);
            tmp.IsOptional = true; 
            this._map.Add(key, tmp);
        }

        public void MapInstrumentOutputLine(Settings s, string line){
            // A limit of 2 keeps later '=' in the value: "a=b=c" gives key "a" and value "b=c".
            // The key is not trimmed, so " a=1" does not find "a".
            string[] Splits = line.Split(new char[] { '=' }, 2);
            if (Splits.Length == 2){
                try{
                    InstrumentMapItem mi = null;
                    if (this._map.TryGetValue(Splits[0], out mi)) {
                        mi.MapValue(s, Splits[1]);
                    }

                }catch(Exception){
                    // Any exception from the delegate is replaced by one naming the key and value,
                    // without the original as inner exception.
                    throw new Exception("Failed to map key: " + Splits[0] + ", assign: '" + Splits[1] + "'");
                }
            }
        }

        public void MapInstrumentOutput(Settings s, string output)
        {
            // Only '\n' splits lines, so with CRLF output each value handed to a delegate still
            // ends in '\r'.
            string[] lines = output.Split('\n');
            foreach (string line in lines)
            {
                this.MapInstrumentOutputLine(s, line);
            }
        }

        public bool IsAllMapped
        {
            get
            {
                // Returns true on an empty map.
                return this._map.Values.All(m => m.IsMappedOrOptional);
            }
        }

        public string GetMissingValues()
        {
            List<string> missingMaps = new List<string>();
            foreach (KeyValuePair<string, InstrumentMapItem> item in this._map) {
                if (item.Value.IsMappedOrOptional == false) {
                    missingMaps.Add(item.Key);
                }
            }
            // Comma-separated keys, or an empty string when nothing is missing.
            return string.Join(", ", missingMaps);
        }

    }
}
