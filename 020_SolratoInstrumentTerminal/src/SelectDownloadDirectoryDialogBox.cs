/*
 * Lets the user pick a directory on the instrument and records it on the owning terminal form. The
 * constructor connects an InstrumentLink to the form's instrument address and queues "dir <tree>".
 * It first queues "status InfoDataDir" when the form has no current directory yet. It also seeds
 * the tree with a root "\" node. Each output line is either the data-directory reply or a full
 * directory path, which is attached under its parent through the path-to-node map. The Ready
 * handler then brings the selection back in line with the label. User selections rewrite the
 * label, OK commits it, and closing unsubscribes and disposes the links.
 */
using Solrato.InstrumentCommunication;
using Solrato.InstrumentCommunication.EventArgs;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Solrato.InstrumentTerminal
{
    internal partial class SelectDownloadDirectoryDialogBox : Form
    {
        /// <summary>
        /// Supplies the icon and instrument address, and holds CurrentInstrumentDirectory, which
        /// this dialog reads at start and writes on OK or on an InfoDataDir reply.
        /// </summary>
        TerminalForm _terminalForm;
        /// <summary>
        /// Runs the listing commands; its Output and Ready events drive the whole tree build.
        /// </summary>
        InstrumentLink _directoryTreeLink;
        InstrumentLink _currentDirectoryLink;

        List<TreeNode> _fillTreeViewCache = new List<TreeNode>();
        /// <summary>
        /// Maps each full instrument path to its node, so an output line finds its parent node by
        /// its directory part.
        /// </summary>
        Dictionary<string, TreeNode> _treeBuilder = new Dictionary<string, TreeNode>(StringComparer.InvariantCultureIgnoreCase);
        TreeNode _rootNode;
        public SelectDownloadDirectoryDialogBox(TerminalForm terminalForm)
        {
            InitializeComponent();
            _terminalForm = terminalForm;
            this.Icon = _terminalForm.Icon;

            _directoryTreeLink = new InstrumentLink();
            _directoryTreeLink.Output += _directoryTreeLink_Output;
            _directoryTreeLink.Ready += _directoryTreeLink_Ready;
            // Must connect before reading ConnectionData, because the key comparer below depends
            // on the instrument's file system.
            _directoryTreeLink.Connect(_terminalForm.InstrumentAddress);
            // On a case-insensitive instrument "\Data" and "\data" are one key; on a
            // case-sensitive one they are two separate nodes.
            if (_directoryTreeLink.ConnectionData.IsCaseSensitiveFileSystem)
            {
                _treeBuilder = new Dictionary<string, TreeNode>(StringComparer.InvariantCulture);
            }
            else
            {
                _treeBuilder = new Dictionary<string, TreeNode>(StringComparer.InvariantCultureIgnoreCase);
            }

            // The reply arrives as an "InfoDataDir=" line that the output handler consumes; it is
            // queued ahead of the listing.
            if (string.IsNullOrEmpty(_terminalForm.CurrentInstrumentDirectory))
            {
                _directoryTreeLink.QueueCommand("status InfoDataDir");
            }

            _directoryTreeLink.QueueCommand(@"dir <tree>");
            // Keyed "\" so that a top-level entry such as "\Data", whose Path.GetDirectoryName is
            // "\", finds this node as its parent.
            _rootNode = _treeView.Nodes.Add(@"\", @"\");
            _treeBuilder.Add(@"\", _rootNode);
            _treeView.SelectedNode = _rootNode;

            // The label is the working selection that OK commits; it may be empty until the
            // InfoDataDir reply arrives.
            _downloadDirectoryLabel.Text = _terminalForm.CurrentInstrumentDirectory;
        }

        private void _currentDirectoryLink_Output(object sender, OutputEventArgs e)
        {
            try
            {
                if (e.Text.StartsWith("InfoDataDir=", StringComparison.InvariantCultureIgnoreCase))
                {
                    _terminalForm.CurrentInstrumentDirectory = e.Text.Substring(12);
                    _downloadDirectoryLabel.Text = _terminalForm.CurrentInstrumentDirectory;
                    if (_treeBuilder.ContainsKey(_downloadDirectoryLabel.Text))
                    {
                        _treeView.SelectedNode = _treeBuilder[_downloadDirectoryLabel.Text];
                        _treeView.SelectedNode.Expand();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Example: the line "\Data\Logs" splits into parent "\Data" and name "Logs", and adds a
        /// "Logs" node keyed "\Data\Logs". Parents must arrive before their children. A line with
        /// an unknown parent or an already-known path throws inside the try and is silently
        /// dropped.
        /// </summary>
        private void _directoryTreeLink_Output(object sender, OutputEventArgs e)
        {
            try
            {
                if (e.Text.StartsWith("InfoDataDir=", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Substring(12) strips the 12-character "InfoDataDir=" prefix, leaving only
                    // the path.
                    _terminalForm.CurrentInstrumentDirectory = e.Text.Substring(12);
                    _downloadDirectoryLabel.Text = _terminalForm.CurrentInstrumentDirectory;
                    if (_treeBuilder.ContainsKey(_downloadDirectoryLabel.Text))
                    {
                        _treeView.SelectedNode = _treeBuilder[_downloadDirectoryLabel.Text];
                    }
                    // Stops here so the status line is not also parsed as a directory path.
                    return;
                }
                string directoryName = Path.GetDirectoryName(e.Text);
                string fileName = Path.GetFileName(e.Text);
                TreeNode parentNode = _treeBuilder[directoryName];
                TreeNode node = new TreeNode(fileName);
                _treeBuilder.Add(e.Text, node);
                parentNode.Nodes.Add(node);
                // This match ignores case even when the map's comparer does not.
                if (string.Compare(e.Text, _downloadDirectoryLabel.Text, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    _treeView.SelectedNode = node;
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// FullPath joins node texts with "\", so a root child reads "\\Data" and differs from the
        /// label "\Data". The node is then looked up by the label instead. Failures, such as a
        /// label absent from the map or no selection, are swallowed.
        /// </summary>
        private void _directoryTreeLink_Ready(object sender, ReadyEventArgs e)
        {
            try
            {
                if (string.Compare(_treeView.SelectedNode.FullPath, _downloadDirectoryLabel.Text, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    _treeView.SelectedNode = _treeBuilder[_downloadDirectoryLabel.Text];
                    _treeView.SelectedNode.Expand();
                }
            }
            catch
            {
            }
        }

        private void SelectDownloadDirectoryDialogBox_Load(object sender, EventArgs e)
        {
        }

        private void _treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Selections set from code report Unknown; only user selections by mouse or keyboard
            // rewrite the label.
            if (e.Action == TreeViewAction.Unknown) return;
            // Drops the doubled leading separator that the root text adds, as in "\\Data\Logs" to
            // "\Data\Logs".
            if (e.Node.FullPath.Length > 1)
            {
                _downloadDirectoryLabel.Text = e.Node.FullPath.Substring(1);
            }
            else
            {
                // The root alone has FullPath "\" and is kept as is.
                _downloadDirectoryLabel.Text = e.Node.FullPath;
            }

        }

        private void _cancelButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void _OKButton_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes a modal dialog, so the label is committed first.
            _terminalForm.CurrentInstrumentDirectory = _downloadDirectoryLabel.Text;
            this.DialogResult = DialogResult.OK;
        }

        private void _treeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Double-clicking a node acts as OK with the label as it stands.
            _OKButton_Click(sender, e);
        }

        private void SelectDownloadDirectoryDialogBox_FormClosed(object sender, FormClosedEventArgs e)
        {
            _terminalForm = null;
        }
        /// <summary>
        /// Handlers are detached before disposing so that no late output or Ready event reaches a
        /// closed dialog.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            if (_currentDirectoryLink != null)
            {
                _currentDirectoryLink.Output -= _currentDirectoryLink_Output;
                _currentDirectoryLink.Dispose();
                _currentDirectoryLink = null;
            }

            if (_directoryTreeLink != null)
            {
                _directoryTreeLink.Output -= _directoryTreeLink_Output;
                _directoryTreeLink.Ready -= _directoryTreeLink_Ready;
                _directoryTreeLink.Dispose();
                _directoryTreeLink = null;
            }
            base.OnClosed(e);
        }
    }
}
