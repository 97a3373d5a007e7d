/*
 * Shows a Windows Forms folder picker that opens at the folder last chosen for the same
 * DialogFolderBrowserId, and remembers each new choice per id. The remembered paths live in a
 * private dictionary. LastPaths exposes that dictionary as a flat StringCollection of alternating
 * id names and paths, so it can be stored and restored as plain strings. Setting LastPaths
 * replaces the dictionary, and reading it rebuilds the collection. LastPaths must be set before
 * anything else runs, because the dictionary field starts as null and every other member reads it.
 */
using Solrato.Platform20.Common.DialogService;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Solrato.Platform20.Common.Resources.DialogService
{
    public class DialogFolderBrowser : IDialogFolderBrowser
    {
        private Dictionary<DialogFolderBrowserId, string> _map;

        public StringCollection LastPaths
        {
            get => SerializeLastPaths();
            set => _map = DeserializeLastPaths(value);
        }

        public bool ShowFolderBrowserDialog(DialogFolderBrowserId id, out string selectedPath)
        {
            var lastPath = GetLastPath(id);
            using (var folderBrowserDialog = new FolderBrowserDialog())
            {
                // A remembered folder that no longer exists is ignored, so the dialog opens at its
                // default location instead.
                if (!string.IsNullOrEmpty(lastPath) && Directory.Exists(lastPath))
                {
                    folderBrowserDialog.SelectedPath = lastPath;
                }

                // On cancel the remembered path stays unchanged and the out value is null.
                if (folderBrowserDialog.ShowDialog() != DialogResult.OK)
                {
                    selectedPath = null;
                    return false;
                }

                selectedPath = folderBrowserDialog.SelectedPath;
            }

            SetLastPath(id, selectedPath);
            return true;
        }

        private string GetLastPath(DialogFolderBrowserId id)
        {
            return _map.TryGetValue(id, out string lastPath)
                ? lastPath
                : null;
        }

        private void SetLastPath(DialogFolderBrowserId id, string lastPath)
        {
            _map[id] = lastPath;
        }

        private static Dictionary<DialogFolderBrowserId, string> DeserializeLastPaths(StringCollection lastPaths)
        {
            var ret = new Dictionary<DialogFolderBrowserId, string>();
            if (lastPaths == null)
            {
                return ret;
            }

            // Entries are read in pairs: a collection of five entries yields at most two pairs,
            // and the fifth is skipped for lack of a path. Pairs whose first entry doesn't parse
            // as an id are dropped, and a repeated id makes Dictionary.Add throw.
            for (int i = 0; i + 1 < lastPaths.Count; i += 2)
            {
                if (Enum.TryParse(lastPaths[i], out DialogFolderBrowserId id))
                {
                    ret.Add(id, lastPaths[i + 1]);
                }
            }

            return ret;
        }

        private StringCollection SerializeLastPaths()
        {
            var ret = new StringCollection();
            ret.AddRange(FlattenLastPaths().ToArray());
            return ret;
        }

        private IEnumerable<string> FlattenLastPaths()
        {
            foreach (var kvp in _map)
            {
                // The key is written as its enum name so DeserializeLastPaths can read it back
                // with Enum.TryParse.
                yield return kvp.Key.ToString();
                yield return kvp.Value;
            }
        }
    }
}
