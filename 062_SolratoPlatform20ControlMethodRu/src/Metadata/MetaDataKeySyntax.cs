/*
 * Keeps a case-insensitive table of predefined metadata key names, each with the argument
 * definition that checks its values, and validates key/value pairs against it.
 * PopulateWithInjectionMetaData fills the table once. TryVerifySyntax then rejects suffixed or
 * unknown keys, marks Int and Real definitions as numeric, and hands the value check to the
 * definition's Prerun. Lookups strip a trailing '#' or '$' through MetadataItem.GetPureName. Error
 * texts list the known keys through GetSupportedKeys.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.Control.MethodRun.ArgumentDefinitions;

namespace Solrato.Platform20.Control.MethodRun.Metadata
{
    internal class MetaDataKeySyntax
    {
        private Dictionary<string, ArgumentDefinitionBase> _keys =
            new Dictionary<String, ArgumentDefinitionBase>(StringComparer.OrdinalIgnoreCase);

        public void PopulateWithInjectionMetaData()
        {
            // Throws if any key is already present, including keys added through AddKey, so this
            // must be the first call that fills the table.
            if (_keys.Count > 0) { throw new Exceptions.RuntimeException("Already populated"); }
            AddKey("Dilution", new RealArgumentDefinition(0, 1e38));
            AddKey("Conc", new RealArgumentDefinition(0, 1e38));
            // The upper bound here evaluates to 86400; for DissTime it is 259200.
            AddKey("ContactTime", new IntArgumentDefinition(0, 24*60*60));
            AddKey("DepositionVolume", new StrArgumentDefinition(50));
            AddKey("DissTime", new IntArgumentDefinition(0, 24*60*60*3));
            AddKey("MixFraction", new IntArgumentDefinition(0, 100));
            AddKey("MixSolution", new StrArgumentDefinition(50));
            AddKey("MW", new RealArgumentDefinition(0, 1e38));
            AddKey("PlateId", new StrArgumentDefinition(50));
            AddKey("ControlType", new SeqArgumentDefinition(new[] { "None", "BlankControl", "PositiveControl", "NegativeControl" }));
            AddKey("Solution", new StrArgumentDefinition(50));
            AddKey("ConcUnit", new SeqArgumentDefinition(new[] { "M", "uM", "ug/ml", "g/l", "ng/ml", "mM", "nM", "mg/ml", "pM", "pg/ml", "Unit", "Percent", "vp/ml", "cells/ml" }));
        }

        public String GetSupportedKeys()
        {
            string[] keys = new string[_keys.Count];
            _keys.Keys.CopyTo(keys, 0);
            // Sorting keeps the message order stable, since a Dictionary does not guarantee its
            // enumeration order.
            Array.Sort(keys, StringComparer.OrdinalIgnoreCase);
            string result = String.Join(", ", keys);
            // Turns the last separator into "or": "A, B, C" becomes "A, B or C". With one key or
            // none there is no comma and the text is unchanged.
            int lastComma = result.LastIndexOf(',');
            if (lastComma != -1)
            {
                result = result.Substring(0, lastComma)+ " or" + result.Substring(lastComma + 1);
            }
            return result;
        }

        public void AddKey(String keyName, ArgumentDefinitionBase argumentType)
        {
            // Dictionary.Add throws ArgumentException for a name already present, compared
            // ignoring case.
            _keys.Add(keyName, argumentType);
        }

        [SuppressMessage("ReSharper", "RedundantAssignment")]
        public bool TryVerifySyntax(int lineNumber, Argument key, Argument value, PrerunContext context,
            out MetadataType dataType, ref MdlErrorMessage errorMessage)
        {
            // Stays Text for unknown keys and for any definition other than Int or Real.
            dataType = MetadataType.Text;
            // This check comes before the lookup because TryGetDefinition strips the suffix and
            // would otherwise accept "Conc#" as Conc. The error position points at the suffix
            // character.
            if (MetadataItem.IsCustomData(key.Value))
            {
                errorMessage = new MdlErrorMessage(lineNumber, key.CharIndex + key.Value.Length-1, "Custom key suffix '$' or '#' is not allowed with predefined meta data keys.");
                return false;
            }
            ArgumentDefinitionBase definition;
            if (!TryGetDefinition(key.Value, out definition))
            {
                errorMessage = new MdlErrorMessage(lineNumber, key.CharIndex, "Expecting: " + GetSupportedKeys() + ". Use the '$' or '#' suffix to define a custom value.");
                return false;
            }
            if (definition.TypeId == ArgumentTypeIds.Int || definition.TypeId == ArgumentTypeIds.Real)
            {
                dataType = MetadataType.Number;
            }
            string message = "";
            if (!definition.Prerun(value.Value, context, ref message))
            {
                errorMessage = new MdlErrorMessage(lineNumber, value.CharIndex, message);
                return false;
            }
            return true;
        }

        public bool TryGetDefinition(string name, out ArgumentDefinitionBase valueDefinition)
        {
            // Example: "Conc#" and "conc" both find the Conc definition. A null name throws
            // ArgumentNullException.
            name = MetadataItem.GetPureName(name);
            return _keys.TryGetValue(name, out valueDefinition);
        }

        public bool IsKeyDefined(string key)
        {
            key = MetadataItem.GetPureName(key);
            return _keys.ContainsKey(key);
        }
    }
}
