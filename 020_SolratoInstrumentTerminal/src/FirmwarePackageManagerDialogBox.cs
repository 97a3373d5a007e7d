/*
 * A WinForms editor for one firmware package. It shows the header, the Bin and Data directories
 * and any conditional data directories as a tree, and shows a tab page that matches the selected
 * node. Header edits, added or removed files and edited data text are written back into the
 * FirmwarePackage. The package is always edited through a working copy held in TempFile: Open and
 * New create the dialog, copy or create that file, open Package, then call SetOpenFile,
 * UpdateGlobalUI and InitializeDirectoryTreeView before showing the form. Saving and deploying
 * both close the package so its temp file can be copied, then reopen it. Any structural change
 * rebuilds the whole tree.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using Solrato.InstrumentCommunication;
using Solrato.InstrumentCommunication.Deployment;
using Solrato.InstrumentCommunication.EventArgs;
using Solrato.InstrumentTerminal;

namespace Solrato.InstrumentTerminal
{
    /// <summary>
    /// Holds one package per instance. Package and TempFile must be set before UpdateGlobalUI,
    /// UpdateDataEditControls, QuerySave or the header activation run, because those dereference
    /// Package without a null check.
    /// </summary>
    public class FirmwarePackageManagerDialogBox : Form
    {
        /// <summary>
        /// These image keys must match the names given to the _imageList images in
        /// InitializeComponent. The ConditionalDir key is also how _treeView_AfterSelect recognises
        /// conditional directory nodes and their files.
        /// </summary>
        const string IMAGEKEY_DIR = "Dir";
        const string IMAGEKEY_FILE = "File";
        const string IMAGEKEY_FILEOPEN = "FileOpen";
        const string IMAGEKEY_CONDITIONALDIR = "ConditionalDir";
        /// <summary>
        /// A case-insensitive set of directory names, with key and value the same. It is filled
        /// from the package on every rebuild and from the "Add New Data Group" button. It survives
        /// tree rebuilds, so a group with no files still gets a node. It can contain the bin and
        /// data names, but those are skipped when nodes are built. ContainsDirectoryNode uses it
        /// for uniqueness checks.
        /// </summary>
        readonly Dictionary<string, string> _conditionalNodeNames = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
        readonly Dictionary<string, TabPage> _conditionalDataPages = new Dictionary<string, TabPage>(StringComparer.InvariantCultureIgnoreCase);

        /// <summary>
        /// The three fixed top-level nodes are recreated on every InitializeDirectoryTreeView call.
        /// _treeView_AfterSelect compares against them by reference, so only the current instances
        /// dispatch correctly.
        /// </summary>
        TreeNode _headerNode;
        TreeNode _binNode;
        TreeNode _dataNode;

        /// <summary>
        /// Set by every TextChanged of the data text box, including programmatic loads. It is reset
        /// by LoadDataFileContent after the text is assigned, and by a Save Updates click.
        /// </summary>
        bool _dataFileDirty;

        /// <summary>
        /// Static, so they are shared by every dialog instance for the life of the process and keep
        /// their last folder and selection settings. They are created lazily on first use.
        /// </summary>
        static OpenFileDialog _addBinaryFileDialog;
        static OpenFileDialog _addDataFileDialog;

        /// <summary>
        /// InitializeComponent adds all five fixed tab pages. Clearing them leaves the right pane
        /// empty until a node is selected. Package is still null here, so only the Header, Bin and
        /// Data nodes are built.
        /// </summary>
        public FirmwarePackageManagerDialogBox()
        {
            InitializeComponent();
            _tabControl.TabPages.Clear();
            InitializeDirectoryTreeView();
        }

        /// <summary>
        /// The on-disk path that Save writes to. It is null for a newly created package, which
        /// makes Save fall back to SaveAs.
        /// </summary>
        string _packageFileName;
        /// <summary>
        /// Created by the first Address assignment. Its state changes drive whether the Deploy
        /// button is enabled.
        /// </summary>
        InstrumentLink _link;
        InstrumentDeployer _deployer;
        /// <summary>
        /// A clone of the temp file handed to the deployer. It is disposed when DeploymentReady
        /// arrives.
        /// </summary>
        TempFile _deployFile;
        InstrumentAddress _address;

        /// <summary>
        /// Builds the window title and records the save target. A path ending in "Demo.pkg" gives
        /// "Demo.pkg - Firmware Package Manager", plus " - ReadOnly" for a read-only package. A
        /// null or whitespace name clears _packageFileName and leaves just the base title.
        /// </summary>
        private void SetOpenFile(string fileName)
        {
            StringBuilder text = new StringBuilder();
            if (!string.IsNullOrWhiteSpace(fileName))
            {
                text.Append(Path.GetFileName(fileName));
                text.Append(" - ");
                _packageFileName = fileName;
            }
            else
            {
                _packageFileName = null;
            }
            text.Append("Firmware Package Manager");
            if (Package != null && Package.IsReadOnly)
            {
                text.Append(" - ReadOnly");
            }
            this.Text = text.ToString();
        }

        /// <summary>
        /// Locks every editing control when the package is read-only. Product name, version,
        /// firmware type and simulator are not touched here, because _allowInvalidPackagesCheckBox
        /// governs them.
        /// </summary>
        private void UpdateGlobalUI()
        {
            _addBinaryFileButton.Enabled = !Package.IsReadOnly;
            _clearBinaryButton.Enabled = !Package.IsReadOnly;
            _removeBinaryFileButton.Enabled = !Package.IsReadOnly;

            _addDataFilesButton.Enabled = !Package.IsReadOnly;
            _clearAllDataFilesButton.Enabled = !Package.IsReadOnly;
            _removeDataFileButton.Enabled = !Package.IsReadOnly;

            _saveButton.Enabled = !Package.IsReadOnly;

            _allowInvalidPackagesCheckBox.Enabled = !Package.IsReadOnly;
            _instrumentTypesTextBox.Enabled = !Package.IsReadOnly;
        }

        /// <summary>
        /// Rebuilds the tree from scratch. This drops all nodes and the selection, so callers that
        /// want a node highlighted call SelectTreeViewDirectoryNode or SelectTreeViewFileNode
        /// afterwards. BeginUpdate and EndUpdate are paired in try/finally, so drawing resumes even
        /// if building the tree throws.
        /// </summary>
        public void InitializeDirectoryTreeView()
        {
            _treeView.BeginUpdate();
            try
            {
                _treeView.Nodes.Clear();

                //Header
                _headerNode = new TreeNode("Header");
                _headerNode.ImageKey = IMAGEKEY_FILE;
                _headerNode.SelectedImageKey = IMAGEKEY_FILEOPEN;
                _headerNode.ToolTipText = "The package header";
                _treeView.Nodes.Add(_headerNode);

                //Bin
                _binNode = new TreeNode("Bin");
                _binNode.ImageKey = IMAGEKEY_DIR;
                _binNode.SelectedImageKey = IMAGEKEY_DIR;
                _binNode.ToolTipText = "Contains the instrument program files. The files to be deployed in the %BIN% directory";
                _treeView.Nodes.Add(_binNode);

                //Data
                _dataNode = new TreeNode("Data");
                _dataNode.ImageKey = IMAGEKEY_DIR;
                _dataNode.SelectedImageKey = IMAGEKEY_DIR;
                _dataNode.ToolTipText = "Contains the data files. The files to be deployed in the %DATA% directory";
                _treeView.Nodes.Add(_dataNode);

                // Package is null when this runs from the constructor, so only the empty fixed
                // nodes appear at that point.
                if (Package != null)
                {
                    UpdateTreeViewFromPackage(Package);
                }

                _treeView.ExpandAll();
            }
            finally
            {
                _treeView.EndUpdate();
                _treeView.ExpandAll();
            }
        }

        /// <summary>
        /// Adds one child per package file under Bin and Data. Each child's Tag holds the
        /// PackageSubFile that the activation, removal and save code later cast back. Package
        /// directories are then merged into _conditionalNodeNames, and one top-level node is added
        /// per name other than bin and data, in case-insensitive order. For example, package
        /// directories bin, data and Extra plus an added ConditionalData1 give Header, Bin, Data,
        /// ConditionalData1, Extra.
        /// </summary>
        private void UpdateTreeViewFromPackage(FirmwarePackage package)
        {
            //Bin
            foreach (PackageSubFile file in package.GetFilesInDirectory("/bin/"))
            {
                TreeNode fileNode = new TreeNode(file.FileNameToDeploy);
                fileNode.ImageKey = IMAGEKEY_FILE;
                fileNode.SelectedImageKey = IMAGEKEY_FILEOPEN;
                fileNode.Tag = file;
                _binNode.Nodes.Add(fileNode);
            }
            //Data
            foreach (PackageSubFile file in package.GetFilesInDirectory("/data/"))
            {
                TreeNode fileNode = new TreeNode(file.FileNameToDeploy);
                fileNode.ImageKey = IMAGEKEY_FILE;
                fileNode.SelectedImageKey = IMAGEKEY_FILEOPEN;
                fileNode.Tag = file;
                _dataNode.Nodes.Add(fileNode);
            }

            _binNode.ExpandAll();

            // Names are only added here, never removed. A group whose files were all cleared
            // therefore keeps its node.
            foreach (string directoryName in package.GetDirectories())
            {
                _conditionalNodeNames[directoryName] = directoryName;
            }

            foreach (string conditionalDirName in _conditionalNodeNames.Values.OrderBy(s => s, StringComparer.InvariantCultureIgnoreCase))
            {
                // Bin and data already have fixed nodes. Skipping them, ignoring case, prevents a
                // duplicate node for the same directory.
                if (conditionalDirName.Equals(TerminalConstants.BIN_DIR, StringComparison.InvariantCultureIgnoreCase))
                    continue;
                if (conditionalDirName.Equals(TerminalConstants.DATA_DIR, StringComparison.InvariantCultureIgnoreCase))
                    continue;

                TreeNode conditionalNode = new TreeNode(conditionalDirName);
                conditionalNode.ImageKey = IMAGEKEY_CONDITIONALDIR;
                conditionalNode.SelectedImageKey = IMAGEKEY_CONDITIONALDIR;
                conditionalNode.ToolTipText = "Conditional data node, only deployed the name is present in the [Config]Deploy list";

                _treeView.Nodes.Add(conditionalNode);

                // Uses the same "/{name}/" path form that AddDataFiles, SaveDataFileContent and
                // the clear handler use for conditional directories.
                foreach (PackageSubFile file in package.GetFilesInDirectory(string.Format("/{0}/", conditionalDirName)))
                {
                    TreeNode fileNode = new TreeNode(file.FileNameToDeploy);
                    fileNode.ImageKey = IMAGEKEY_FILE;
                    fileNode.SelectedImageKey = IMAGEKEY_FILEOPEN;
                    fileNode.Tag = file;
                    conditionalNode.Nodes.Add(fileNode);
                }
            }
        }

        /// <summary>
        /// Searches only top-level nodes and compares text case-sensitively. If nothing matches,
        /// the selection is left unchanged.
        /// </summary>
        private void SelectTreeViewDirectoryNode(string directoryName)
        {
            foreach (TreeNode dirNode in _treeView.Nodes)
            {
                if (dirNode.Text.Equals(directoryName))
                {
                    _treeView.SelectedNode = dirNode;
                    dirNode.EnsureVisible();
                    return;
                }
            }
        }

        /// <summary>
        /// The directory text is matched ignoring case, and then each child's PackageSubFile name
        /// is matched ignoring case. The first match is selected and scrolled into view. With no
        /// match, nothing changes.
        /// </summary>
        private void SelectTreeViewFileNode(string directoryName, string fileName)
        {
            foreach (TreeNode dirNode in _treeView.Nodes)
            {
                if (directoryName.Equals(dirNode.Text, StringComparison.InvariantCultureIgnoreCase))
                {
                    foreach (TreeNode fileNode in dirNode.Nodes)
                    {
                        PackageSubFile file = (PackageSubFile)fileNode.Tag;
                        if (fileName.Equals(file.FileNameToDeploy, StringComparison.InvariantCultureIgnoreCase))
                        {
                            _treeView.SelectedNode = fileNode;
                            fileNode.EnsureVisible();
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the current Bin nodes rather than the package, so it reflects the tree as last
        /// built. It returns null when no Foundation.dll is listed, and the header validators then
        /// skip their consistency warnings.
        /// </summary>
        private ExeOrDllFileInfo GetFoundationVersionInfo()
        {
            string theFoundationDllName = "Foundation.dll";
            foreach (TreeNode binaryFileNode in _binNode.Nodes)
            {
                PackageSubFile file = (PackageSubFile)binaryFileNode.Tag;
                if (theFoundationDllName.Equals(file.FileNameToDeploy, StringComparison.InvariantCultureIgnoreCase))
                {
                    return file.GetVersionInfo();
                }
            }

            return null;
        }

        /// <summary>
        /// The order of the tests matters. The fixed nodes and their direct children are checked
        /// first. Then conditional directories are checked by their image key, and then conditional
        /// files by their parent's image key. Anything else, which includes no node matching, just
        /// empties the tab area.
        /// </summary>
        private void _treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                if (e.Node == _headerNode)
                {
                    ActivateHeaderNode();
                }
                else if (e.Node == _binNode)
                {
                    ActivateBinaryTopNode();
                }
                else if (e.Node.Parent == _binNode)
                {
                    ActivateBinaryFileNode((PackageSubFile)e.Node.Tag);
                }
                else if (e.Node == _dataNode)
                {
                    ActivateDataTopNode();
                }
                else if (e.Node.Parent == _dataNode)
                {
                    ActivateDataFileNode(e.Node);
                }
                else if (e.Node.ImageKey == IMAGEKEY_CONDITIONALDIR)
                {
                    ActivateConditionalDataTopNode(e.Node);
                }
                else
                {
                    TreeNode parentNode = e.Node.Parent;
                    if (parentNode != null && parentNode.ImageKey == IMAGEKEY_CONDITIONALDIR)
                    {
                        ActivateDataFileNode(e.Node);
                    }
                    else
                    {
                        _tabControl.TabPages.Clear();
                    }
                }
                //Workaround, the treeview keeps getting focus, even after SelectedNode has been changed so the treeview does not know it is focused
                _treeView.Focus();
            }
            catch (Exception ex)
            {
                // Any exception raised while building a page is shown in full rather than
                // propagated to the WinForms message loop.
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Copies the header into the controls. Instrument types are joined one per line, which is
        /// the form _instrumentTypesTextBox_Validating parses back.
        /// </summary>
        private void ActivateHeaderNode()
        {
            _tabControl.TabPages.Clear();
            _tabControl.TabPages.Add(_headerPage);
            _tabControl.SelectedTab = _headerPage;

            _productNameTextBox.Text = Package.Header.ProductName;
            _productVersionTextBox.Text = Package.Header.ProductVersion;
            _firmwareTypeTextBox.Text = Package.Header.FirmwareType;
            _instrumentTypesTextBox.Text = string.Join(Environment.NewLine, Package.Header.InstrumentTypes);
            _simulatorCheckBox.Checked = Package.Header.IsSimulator;
        }

        private void ActivateBinaryTopNode()
        {
            _tabControl.TabPages.Clear();
            _tabControl.TabPages.Add(_binPage);
            _tabControl.SelectedTab = _binPage;

            // Clear is offered only when Bin has files and the package is writable.
            _clearBinaryButton.Enabled = _binNode.Nodes.Count > 0 && !Package.IsReadOnly;
            _binNode.ExpandAll();
        }

        /// <summary>
        /// Rows are collected before the list is filled. If GetVersionInfo throws, the list stays
        /// empty. If a later property throws, only the rows added before it are shown, because the
        /// empty catch swallows the error.
        /// </summary>
        private void ActivateBinaryFileNode(PackageSubFile file)
        {
            _tabControl.TabPages.Clear();
            _binFilePage.Text = file.FileNameToDeploy;
            _tabControl.TabPages.Add(_binFilePage);
            _tabControl.SelectedTab = _binFilePage;

            _binaryFileListView.Items.Clear();
            List<ListViewItem> items = new List<ListViewItem>();
            try
            {
                ExeOrDllFileInfo info = file.GetVersionInfo();
                items.Add(new ListViewItem(new string[] { "Name", file.FileNameToDeploy }));
                items.Add(new ListViewItem(new string[] { "Product", info.ProductName }));
                items.Add(new ListViewItem(new string[] { "Firmware Type", info.FirmwareType }));
                items.Add(new ListViewItem(new string[] { "Company", info.CompanyName }));
                items.Add(new ListViewItem(new string[] { "Simulator", info.IsSimulator.ToString() }));
                items.Add(new ListViewItem(new string[] { "Valid", info.IsValid.ToString() }));
            }
            catch { }

            _binaryFileListView.Items.AddRange(items.ToArray());
        }

        private void ActivateDataTopNode()
        {
            _tabControl.TabPages.Clear();
            _tabControl.TabPages.Add(_dataPage);
            _tabControl.SelectedTab = _dataPage;

            _clearAllDataFilesButton.Enabled = _dataNode.Nodes.Count > 0 && !Package.IsReadOnly;
            _dataNode.ExpandAll();
        }

        /// <summary>
        /// Serves both Data children and files under conditional directories. The text is loaded
        /// read-only, and UpdateDataEditControls then shows Edit rather than Save Updates.
        /// </summary>
        private void ActivateDataFileNode(TreeNode node)
        {
            PackageSubFile file = (PackageSubFile)node.Tag;

            _tabControl.TabPages.Clear();
            _dataFilePage.Text = file.FileNameToDeploy;
            _tabControl.TabPages.Add(_dataFilePage);
            _tabControl.SelectedTab = _dataFilePage;

            LoadDataFileContent(file);
            UpdateDataEditControls();
        }

        /// <summary>
        /// A new FirmwareConditionalDataPage and TabPage are built on every selection of a
        /// conditional directory. Its events are wired to this form, and DeployId starts as the
        /// directory name. Clear is enabled only when the node has children.
        /// </summary>
        private void ActivateConditionalDataTopNode(TreeNode node)
        {
            string conditionalDirName = node.Text;

            _tabControl.TabPages.Clear();
            TabPage page;
            FirmwareConditionalDataPage thePageContent = new FirmwareConditionalDataPage();
            thePageContent.AddData_Click += thePageContent_AddData_Click;
            thePageContent.ClearData_Click += thePageContent_ClearData_Click;
            thePageContent.DeployId_Validating += thePageContent_DeployId_Validating;
            thePageContent.Renamed += thePageContent_Renamed;
            thePageContent.DeployId = conditionalDirName;

            page = new TabPage(conditionalDirName);
            page.Controls.Add(thePageContent);
            page.Location = new System.Drawing.Point(4, 25);
            page.Size = new System.Drawing.Size(500, 679);
            page.TabIndex = 3;
            page.Text = conditionalDirName + " Files";
            page.UseVisualStyleBackColor = true;

            thePageContent.Dock = DockStyle.Fill;
            _tabControl.TabPages.Add(page);
            _tabControl.SelectedTab = page;

            thePageContent.ClearAllDataFilesButton.Enabled = node.Nodes.Count > 0;
            node.ExpandAll();
        }

        /// <summary>
        /// Swaps the name in _conditionalNodeNames and renames the directory in the package, then
        /// rebuilds and reselects under the new name. Dictionary.Add throws if the new name is
        /// already present. thePageContent_DeployId_Validating is what rejects used names before
        /// this runs.
        /// </summary>
        private void thePageContent_Renamed(object sender, RenamedEventArgs e)
        {
            try
            {
                if (_conditionalNodeNames.ContainsKey(e.OldName))
                {
                    _conditionalNodeNames.Remove(e.OldName);
                }

                Package.TryRenameDirectory(e.OldName, e.NewName);
                _conditionalNodeNames.Add(e.NewName, e.NewName);

                InitializeDirectoryTreeView();
                SelectTreeViewDirectoryNode(e.NewName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Checks run in this order: the reserved bin and data names, the unchanged name, names
        /// already used, then the package's own name rule. For example, with DeployId
        /// "ConditionalData1" and " conditionaldata1 " typed, the trimmed text equals DeployId
        /// ignoring case and is accepted. Without that early return, the duplicate check would
        /// reject the group's own name.
        /// </summary>
        private void thePageContent_DeployId_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                FirmwareConditionalDataPage page = (FirmwareConditionalDataPage)sender;
                string dirName = page.DeployIdTextBox.Text.Trim();
                if (dirName.Equals(TerminalConstants.BIN_DIR, StringComparison.InvariantCultureIgnoreCase) ||
                    dirName.Equals(TerminalConstants.DATA_DIR, StringComparison.InvariantCultureIgnoreCase))
                {
                    _errorProvider.SetError(page.DeployIdTextBox, string.Format("The directory names '{0}' and '{1}' are reserved.",
                                                                                TerminalConstants.BIN_DIR,
                                                                                TerminalConstants.DATA_DIR));
                    e.Cancel = true;
                    return;
                }

                if (dirName.Equals(page.DeployId, StringComparison.InvariantCultureIgnoreCase))
                {
                    _errorProvider.Clear();
                    e.Cancel = false;
                    return;
                }

                if (ContainsDirectoryNode(dirName))
                {
                    _errorProvider.SetError(page.DeployIdTextBox, "This name is already used.");
                    e.Cancel = true;
                    return;
                }

                if (!FirmwarePackage.IsDirectoryNameValid(dirName))
                {
                    _errorProvider.SetError(page.DeployIdTextBox, "This directory name/deploy id is invalid.");
                    e.Cancel = true;
                    return;
                }

                _errorProvider.Clear();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// After confirmation, removes every file under "/{DeployId}/". The name stays in
        /// _conditionalNodeNames, so the rebuilt tree still shows the empty group.
        /// </summary>
        private void thePageContent_ClearData_Click(object sender, EventArgs e)
        {
            try
            {
                if (Package == null)
                    return;

                FirmwareConditionalDataPage thePageContent = (FirmwareConditionalDataPage)sender;

                if (MessageBox.Show(this, string.Format("Clear all \"{0}\" files from the package?", thePageContent.DeployId), "Clear", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.OK)
                {
                    Package.RemoveFiles(string.Format("/{0}/", thePageContent.DeployId));
                    InitializeDirectoryTreeView();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// The page's DeployId becomes the target directory, so files go to "/{DeployId}/".
        /// </summary>
        private void thePageContent_AddData_Click(object sender, EventArgs e)
        {
            try
            {
                FirmwareConditionalDataPage thePageContent = (FirmwareConditionalDataPage)sender;
                AddDataFiles(thePageContent.DeployId);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Finds the encoding by heuristic. The stream is first decoded as code page 1252. If that
        /// text contains a NUL character, the file is re-read as UTF-16 from FileNameOnDisk, with
        /// byte-order-mark detection on.
        /// </summary>
        private void LoadDataFileContent(PackageSubFile file)
        {
            string fileContent;

            //First assume latin1 file
            Encoding encoding = Encoding.GetEncoding(1252); 
            using (StreamReader reader = new StreamReader(file.GetStream(), encoding))
            {
                fileContent = reader.ReadToEnd();
            }
            
            // UTF-16LE text of "A" is the bytes 41 00. Decoding that as 1252 yields 'A' followed
            // by '\0', so a NUL means a two-byte encoding.
            if (fileContent.IndexOf('\0') != -1)
            {
                //This has to be a unicode file
                encoding = Encoding.Unicode;
                using (StreamReader reader = new StreamReader(file.FileNameOnDisk, encoding, true))
                {
                    fileContent = reader.ReadToEnd();
                }
            }
            // SaveDataFileContent reads this Tag to write the text back in the same encoding.
            file.Tag = encoding;

            _dataFileTextBox.ReadOnly = true;
            _dataFileTextBox.Text = fileContent;
            _dataFileTextBox.SelectionLength = 0;
            _dataFileTextBox.SelectionStart = fileContent.Length;
            // Assigning Text above raised TextChanged and set the flag, so it has to be cleared
            // after the assignment, not before.
            _dataFileDirty = false;
        }

        /// <summary>
        /// Writes the text box contents to a "~DF~" temp file in the encoding stored in file.Tag,
        /// with the preamble StreamWriter emits for that encoding. The file is added under
        /// "/{directoryName}/{name}", and the package's entry for that path is then fetched again.
        /// Callers store the returned PackageSubFile in the node's Tag. If no encoding is known,
        /// the original file is returned unchanged after a message.
        /// </summary>
        private PackageSubFile SaveDataFileContent(string directoryName, PackageSubFile file)
        {
            if (file.Tag == null)
            {
                MessageBox.Show("Cannot save, don't know the encoding to use");
                return file;
            }
            string fileContent = _dataFileTextBox.Text;
            Encoding encoding = (Encoding)file.Tag;

            using (TempFile tempFile = new TempFile("~DF~"))
            {
                using (StreamWriter writer = new StreamWriter(tempFile.FileName, false, encoding))
                {
                    writer.Write(fileContent);
                }

                string deployFileName = string.Format("/{0}/{1}", directoryName, file.FileNameToDeploy);
                Package.AddFile(tempFile.FileName, deployFileName, "application/octet-stream");
                Package.TryGetFile(deployFileName, out file);
                return file;
            }
        }

        /// <summary>
        /// Cancelling every collapse, together with ShowPlusMinus being off, keeps every node
        /// visible.
        /// </summary>
        private void _treeView_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            e.Cancel = true;
        }

        /// <summary>
        /// QuerySave runs first because saving needs the package still open. Only then are the
        /// package closed and the link and deployer released. If the user cancels the save prompt,
        /// the form stays open with everything intact.
        /// </summary>
        private void FirmwarePackageManagerDialogBox_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if(!QuerySave())
                {
                    e.Cancel = true;
                    return;
                }

                if (Package != null)
                {
                    Package.Close();
                    Package = null;
                }

                if (_link != null)
                {
                    _link.Dispose();
                    _link = null;
                }

                if (_deployer != null)
                {
                    _deployer.Dispose();
                }
                _deployer = null;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Blank input sets an error and cancels, which keeps focus in the box. A trimmed name that
        /// differs case-sensitively from Foundation.dll's product name asks for confirmation.
        /// Cancel restores the DLL's name and returns without touching the header. OK writes the
        /// new name to Package.Header. Clearing _errorProvider removes errors shown on any control.
        /// </summary>
        private void _productNameTextBox_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                _errorProvider.Clear();

                if (string.IsNullOrWhiteSpace(_productNameTextBox.Text))
                {
                    _errorProvider.SetError(_productNameTextBox, "Invalid product name");
                    e.Cancel = true;
                    return;
                }
                string newProductName = _productNameTextBox.Text.Trim();

                ExeOrDllFileInfo foundationInfo = GetFoundationVersionInfo();
                if (foundationInfo != null)
                {
                    if (!newProductName.Equals(foundationInfo.ProductName))
                    {
                        if (MessageBox.Show(this,
                                        "WARNING!\n\nThe product name does not match the product name defined in foundation.dll\nThis will change the instrument type after deploying the package.",
                                        "WARNING",
                                        MessageBoxButtons.OKCancel,
                                        MessageBoxIcon.Warning,
                                        MessageBoxDefaultButton.Button2) != DialogResult.OK)
                        {
                            _productNameTextBox.Text = foundationInfo.ProductName;
                            return;
                        }
                    }
                }

                if (Package == null)
                    return;

                Package.Header.ProductName = newProductName;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// The text must parse as System.Version, which needs two to four numeric parts: "1" fails
        /// and "1.2" passes. The header gets the normalised form, so " 01.2.3 " is stored as
        /// "1.2.3".
        /// </summary>
        private void _productVersionTextBox_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                _errorProvider.Clear();

                Version productVersion = null;
                if (!string.IsNullOrWhiteSpace(_productVersionTextBox.Text))
                {
                    try
                    {
                        productVersion = new Version(_productVersionTextBox.Text.Trim());
                    }
                    catch { }
                }

                if (productVersion == null)
                {
                    _errorProvider.SetError(_productVersionTextBox, "Invalid version number");
                    e.Cancel = true;
                    return;
                }
                string newProductVersion = productVersion.ToString();

                ExeOrDllFileInfo info = GetFoundationVersionInfo();
                if (info != null)
                {
                    Version infoVersion = null;
                    try
                    {
                        infoVersion = new Version(info.ProductVersion);
                    }
                    catch{}
                    // Version compares part by part, and an absent part is -1. So "1.2.0" differs
                    // from a DLL version of "1.2" and triggers the warning. A DLL version that
                    // does not parse leaves infoVersion null, which also counts as different.
                    if (productVersion != infoVersion)
                    {
                        if (MessageBox.Show(this,
                                        "WARNING!\n\nThe product version does not match the product version defined in foundation.dll\nThis should only be done for testing purpose.",
                                        "WARNING",
                                        MessageBoxButtons.OKCancel,
                                        MessageBoxIcon.Warning,
                                        MessageBoxDefaultButton.Button2) != DialogResult.OK)
                        {
                            _productVersionTextBox.Text = infoVersion.ToString();
                            return;
                        }
                    }
                }

                if (Package == null)
                    return;

                Package.Header.ProductVersion = newProductVersion;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Invalid product version number (" + ex.Message + ")");
            }
        }

        /// <summary>
        /// Follows the same pattern as the product name check, but against Foundation.dll's
        /// firmware type.
        /// </summary>
        private void _firmwareTypeTextBox_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                _errorProvider.Clear();

                if (string.IsNullOrWhiteSpace(_firmwareTypeTextBox.Text))
                {
                    _errorProvider.SetError(_firmwareTypeTextBox, "Invalid firmware type");
                    e.Cancel = true;
                    return;
                }
                string newFirmwareType = _firmwareTypeTextBox.Text.Trim();

                ExeOrDllFileInfo foundationInfo = GetFoundationVersionInfo();
                if (foundationInfo != null)
                {
                    if (!newFirmwareType.Equals(foundationInfo.FirmwareType))
                    {
                        if (MessageBox.Show(this,
                                        "WARNING!\n\nThe firmware type does not match the firware type defined in foundation.dll\nThis may make it impossible to start the instrument after deploying the package.",
                                        "WARNING",
                                        MessageBoxButtons.OKCancel,
                                        MessageBoxIcon.Warning,
                                        MessageBoxDefaultButton.Button2) != DialogResult.OK)
                        {
                            _firmwareTypeTextBox.Text = foundationInfo.FirmwareType;
                            return;
                        }
                    }
                }

                if (Package == null)
                    return;

                Package.Header.FirmwareType = newFirmwareType;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Accepts one instrument type per line.
        /// </summary>
        private void _instrumentTypesTextBox_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                _errorProvider.Clear();

                List<string> instrumentTypes = null;
                if (!string.IsNullOrWhiteSpace(_instrumentTypesTextBox.Text))
                {
                    // Line endings are normalised to "\n" before splitting. "A\r\n\r\n B \r\nC"
                    // becomes "A", "", " B ", "C"; the blank entry is dropped and " B " keeps its
                    // spaces. An input with no non-blank line is rejected.
                    string[] lines = _instrumentTypesTextBox.Text.Trim().Replace("\r\n", "\n").Replace("\r", "\n").Split("\n".ToCharArray());
                    instrumentTypes = new List<string>();
                    foreach (string typeName in lines)
                    {
                        if (!string.IsNullOrWhiteSpace(typeName.Trim()))
                        {
                            instrumentTypes.Add(typeName);
                        }
                    }
                    if (instrumentTypes.Count == 0)
                        instrumentTypes = null;
                }

                if (instrumentTypes == null)
                {
                    _errorProvider.SetError(_instrumentTypesTextBox, "No instrument types have been defined");
                    e.Cancel = true;
                    return;
                }

                if (Package == null)
                    return;

                Package.Header.InstrumentTypes = instrumentTypes;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Writes straight to the header on each change. This includes the programmatic Checked
        /// assignment in ActivateHeaderNode when that changes the value.
        /// </summary>
        private void _simulatorCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (Package != null)
            {
                Package.Header.IsSimulator = _simulatorCheckBox.Checked;
            }
        }

        /// <summary>
        /// Flow: show the shared dialog and remember its folder in user settings. Then ask before
        /// overwriting names already under "/bin/", and optionally fill the header from a selected
        /// foundation.dll. Each file is added as "/bin/" plus its bare file name, and after a
        /// rebuild the first chosen file is selected.
        /// </summary>
        private void AddBinaryFiles()
        {
            try
            {
                if (Package == null)
                    return;

                if (_addBinaryFileDialog == null)
                {
                    _addBinaryFileDialog = new OpenFileDialog();
                    _addBinaryFileDialog.Title = "Add Binary File(s)";
                    _addBinaryFileDialog.Filter = "Firmware binaries (*.exe;*.dll;*.bit;*.bin)|*.exe;*.dll;*.bit;*.bin;Microsoft.VC80.*CRT.manifest|Executable files (*.exe;*.dll)|*.exe;*.dll;|All Files (*.*)|*.*";
                    _addBinaryFileDialog.CheckFileExists = true;
                    _addBinaryFileDialog.CustomPlaces.Add(new FileDialogCustomPlace(@"\\buildshare.example\WinCE_Drop"));
                    _addBinaryFileDialog.Multiselect = true;
                    _addBinaryFileDialog.InitialDirectory = Solrato.InstrumentTerminal.Properties.Settings.Default.FirmwareBinaryDir;
                }
                // Clearing FileName stops the previous selection being offered again.
                _addBinaryFileDialog.FileName = "";
                if (_addBinaryFileDialog.ShowDialog(this) != DialogResult.OK)
                    return;

                _addBinaryFileDialog.InitialDirectory = Path.GetDirectoryName(_addBinaryFileDialog.FileName);
                Solrato.InstrumentTerminal.Properties.Settings.Default.FirmwareBinaryDir = _addBinaryFileDialog.InitialDirectory;
                Solrato.InstrumentTerminal.Properties.Settings.Default.Save();
                if (Package == null)
                    return;

                // A deferred query that lists only the chosen files whose bare names already exist
                // under "/bin/". It is evaluated once by Count and again by Join.
                IEnumerable<string> fileNames = _addBinaryFileDialog.FileNames.Where<string>(fullName => Package.FileExists("/bin/" + Path.GetFileName(fullName))).Select(fullName => Path.GetFileName(fullName));
                if (fileNames.Count<string>() > 0)
                {
                    StringBuilder msg = new StringBuilder("Do you want to overwrite the following existing file(s)? \n");
                    msg.Append(string.Join("; ", fileNames));
                    if (MessageBox.Show(this,
                                        msg.ToString(),
                                        "Overwrite",
                                        MessageBoxButtons.OKCancel,
                                        MessageBoxIcon.Question,
                                        MessageBoxDefaultButton.Button2) != DialogResult.OK)
                    {
                        return;
                    }
                }

                // Matches the path ending ignoring case, so only a file named exactly
                // foundation.dll qualifies. The header is filled before any file is added.
                string foundationDllName = _addBinaryFileDialog.FileNames.SingleOrDefault(p => p.EndsWith(@"\foundation.dll", StringComparison.InvariantCultureIgnoreCase) || p.EndsWith(@"/foundation.dll", StringComparison.InvariantCultureIgnoreCase));
                if (foundationDllName != null)
                {
                    if (MessageBox.Show(this,
                                       "Do you want to update the package header with the information from the added foundation.dll.\nThis is the recommended procedure.",
                                       "Update Header",
                                       MessageBoxButtons.OKCancel,
                                       MessageBoxIcon.Question,
                                       MessageBoxDefaultButton.Button1) == DialogResult.OK)
                    {
                        Package.FillHeaderWithProductInformationFromFile(foundationDllName);
                    }
                }
                foreach (string fullName in _addBinaryFileDialog.FileNames)
                {
                    Package.AddFile(fullName, "/bin/" + Path.GetFileName(fullName), "application/octet-stream");
                }

                InitializeDirectoryTreeView();

                SelectTreeViewFileNode(TerminalConstants.BIN_DIR, Path.GetFileName(_addBinaryFileDialog.FileName));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// The directory name doubles as the dialog title text and as the path component, so
        /// "ConditionalData1" targets "/ConditionalData1/".
        /// </summary>
        private void AddDataFiles(string name = TerminalConstants.DATA_DIR)
        {
            try
            {
                if (Package == null)
                    return;

                if (_addDataFileDialog == null)
                {
                    _addDataFileDialog = new OpenFileDialog();
                    _addDataFileDialog.Title = string.Format("Add {0} File(s)", name);
                    _addDataFileDialog.Filter = "Firmware data files(*.seq;*.ini;*.cmx)|*.seq;*.ini;*.cmx|Text Files (*.txt)|*.txt|All Files (*.*)|*.*";
                    _addDataFileDialog.CheckFileExists = true;
                    _addDataFileDialog.Multiselect = true;
                    _addDataFileDialog.InitialDirectory = Solrato.InstrumentTerminal.Properties.Settings.Default.FirmwareDataDir;
                }
                _addDataFileDialog.FileName = "";
                bool validFileNames = false;
                // The dialog reopens while any chosen file name fails
                // FirmwarePackage.IsFileNameValid. Each pass reports the first bad name and sets
                // the flag to loop again. Cancelling the dialog leaves the method without changes.
                do
                {
                    if (_addDataFileDialog.ShowDialog(this) != DialogResult.OK)
                        return;

                    validFileNames = false;
                    foreach (string fileName in _addDataFileDialog.FileNames)
                    {
                        if (!FirmwarePackage.IsFileNameValid(Path.GetFileName(fileName)))
                        {

                            MessageBox.Show(this,
                                       string.Format("The file name \"{0}\" is invalid, and cannot be used in a firmware package", Path.GetFileName(fileName)),
                                       "",
                                       MessageBoxButtons.OK,
                                       MessageBoxIcon.Warning);
                            validFileNames = true;
                            break;
                        }
                    }
                } while (validFileNames);

                _addDataFileDialog.InitialDirectory = Path.GetDirectoryName(_addDataFileDialog.FileName);
                Solrato.InstrumentTerminal.Properties.Settings.Default.FirmwareDataDir = _addDataFileDialog.InitialDirectory;
                Solrato.InstrumentTerminal.Properties.Settings.Default.Save();
                if (Package == null)
                    return;
                // For a chosen "C:\\x\\cal.ini" and name "Extra", the package path becomes
                // "/Extra/cal.ini".
                string thePath = string.Format("/{0}/", name);
                IEnumerable<string> fileNames = _addDataFileDialog.FileNames.Where<string>(fullName => Package.FileExists(thePath + Path.GetFileName(fullName))).Select(fullName => Path.GetFileName(fullName));
                
                if (fileNames.Count<string>() > 0)
                {
                    StringBuilder msg = new StringBuilder("Do you want to overwrite the following existing file(s)? \n");
                    msg.Append(string.Join("; ", fileNames));
                    if (MessageBox.Show(this,
                                        msg.ToString(),
                                        "Overwrite",
                                        MessageBoxButtons.OKCancel,
                                        MessageBoxIcon.Question,
                                        MessageBoxDefaultButton.Button2) != DialogResult.OK)
                    {
                        return;
                    }
                }

                foreach (string fullName in _addDataFileDialog.FileNames)
                {
                    Package.AddFile(fullName, thePath + Path.GetFileName(fullName), "application/octet-stream");
                }

                InitializeDirectoryTreeView();

                // Selects the first file from the dialog inside the directory node whose text
                // matches name, ignoring case.
                SelectTreeViewFileNode(name, Path.GetFileName(_addDataFileDialog.FileName));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void _addBinaryFileButton_Click(object sender, EventArgs e)
        {
            AddBinaryFiles();
        }

        /// <summary>
        /// After confirmation, removes every file under "/bin/" and rebuilds the tree.
        /// </summary>
        private void _clearBinaryButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (Package == null)
                    return;

                if (MessageBox.Show(this, "Clear all binary files from the package?", "Clear", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.OK)
                {
                    Package.RemoveFiles("/bin/");
                    InitializeDirectoryTreeView();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Works for any file node, in Bin, Data or a conditional directory, because the package
        /// path is built from the parent node's text, for example "/Extra/cal.ini". Directory and
        /// header nodes have no Tag and are ignored. Only the node is removed, with no rebuild.
        /// </summary>
        private void RemoveCurrentFile()
        {
            try
            {
                if (Package == null)
                    return;

                TreeNode node = _treeView.SelectedNode;
                if (node == null)
                    return;

                PackageSubFile file = (PackageSubFile)node.Tag;
                if (file == null)
                    return;

                if (MessageBox.Show(this, string.Format("Remove \"{0}\" from firmaware package?", file.FileNameToDeploy), "Remove File", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.OK)
                    return;

                StringBuilder fileName = new StringBuilder();
                fileName.AppendFormat("/{0}/", node.Parent.Text);
                fileName.Append(file.FileNameToDeploy);

                Package.RemoveFile(fileName.ToString());
                node.Remove();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void _removeBinaryFileButton_Click(object sender, EventArgs e)
        {
            RemoveCurrentFile();
        }

        private void _removeDataFileButton_Click(object sender, EventArgs e)
        {
            RemoveCurrentFile();
        }

        private void _addDataFilesButton_Click(object sender, EventArgs e)
        {
            AddDataFiles(TerminalConstants.DATA_DIR);
        }

        private void _clearAllDataFilesButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (Package == null)
                    return;

                if (MessageBox.Show(this, "Clear all data files from the package?", "Clear", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.OK)
                {
                    Package.RemoveFiles(@"/data/");
                    InitializeDirectoryTreeView();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Unlocks the text box for editing and swaps the Edit button for Save Updates.
        /// </summary>
        private void _editDataButton_Click(object sender, EventArgs e)
        {
            try
            {
                _dataFileTextBox.ReadOnly = false;
                _dataFileTextBox.Focus();
                UpdateDataEditControls();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void _dataFileTextBox_TextChanged(object sender, EventArgs e)
        {
            _dataFileDirty = true;
            _saveDataFileButton.Enabled = _dataFileDirty;
        }

        /// <summary>
        /// Runs when focus leaves an editable text box that has changes. The selected tree node is
        /// treated as the file being edited. Yes writes the text into the package and No reloads
        /// the file, discarding the edit. Any other answer cancels validation, so focus stays in
        /// the box with an error shown. After Yes or No the box returns to read-only.
        /// </summary>
        private void _dataFileTextBox_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                if (!_dataFileTextBox.ReadOnly && _dataFileDirty)
                {
                    TreeNode node = _treeView.SelectedNode;
                    string directoryName = node.Parent.Text;
                    PackageSubFile file = (PackageSubFile)node.Tag;
                    switch (MessageBox.Show(this,
                                            "Do you want to keep the changes in the data file?",
                                            "Data file updated",
                                            MessageBoxButtons.YesNoCancel,
                                            MessageBoxIcon.Warning,
                                            MessageBoxDefaultButton.Button3))
                    {
                        case DialogResult.Yes:
                            node.Tag = SaveDataFileContent(directoryName, file);
                            break;

                        case DialogResult.No:
                            LoadDataFileContent(file);
                            break;

                        default:
                            e.Cancel = true;
                            _errorProvider.SetError(_dataFileTextBox, "Cancelled save/discard...");
                            return; 
                    }

                    _dataFileTextBox.ReadOnly = true;
                    UpdateDataEditControls();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Save Updates is moved onto Edit's position, and only one of the two is visible, chosen
        /// by ReadOnly. Edit is disabled for read-only packages.
        /// </summary>
        private void UpdateDataEditControls()
        {
            _saveDataFileButton.Location = _editDataButton.Location;
            _editDataButton.Visible = _dataFileTextBox.ReadOnly;
            _saveDataFileButton.Visible = !_dataFileTextBox.ReadOnly;
            _saveDataFileButton.Enabled = _dataFileDirty;
            _editDataButton.Enabled = !Package.IsReadOnly;
        }

        /// <summary>
        /// Stores the refreshed PackageSubFile on the node and clears the dirty state. Editing mode
        /// stays on, so the user can keep typing.
        /// </summary>
        private void _saveDataFileButton_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode node = _treeView.SelectedNode;
                string directoryName = node.Parent.Text;
                PackageSubFile file = (PackageSubFile)node.Tag;
                node.Tag = SaveDataFileContent(directoryName, file);
                _dataFileDirty = false;
                _saveDataFileButton.Enabled = false;
                _dataFileTextBox.Focus();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        // Save

        private bool SaveAs()
        {
            try
            {
                // The suggested file name is the product name plus the version with dots turned
                // into underscores. "Pump" at version "1.2.3" marked as simulator gives
                // "Pump1_2_3-Simulator." plus the package extension.
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.CheckPathExists = true;
                saveFileDialog.AddExtension = true;
                saveFileDialog.DefaultExt = FirmwarePackage.FirmwarePackageFileExtenstion;
                saveFileDialog.Filter = "Firmware Packages (*." + FirmwarePackage.FirmwarePackageFileExtenstion + ")|*." + FirmwarePackage.FirmwarePackageFileExtenstion + "|All Files (*.*)|*.*";
                saveFileDialog.OverwritePrompt = true;
                saveFileDialog.InitialDirectory = Solrato.InstrumentTerminal.Properties.Settings.Default.FirmwarePackageDir;
                saveFileDialog.Title = "Save Firmware Package As";
                StringBuilder sb = new StringBuilder(Package.Header.ProductName);
                sb.Append(Package.Header.ProductVersion.Replace('.', '_'));
                if (Package.Header.IsSimulator)
                    sb.Append("-Simulator");
                sb.Append("." + FirmwarePackage.FirmwarePackageFileExtenstion);
                saveFileDialog.FileName = sb.ToString();
                if (saveFileDialog.ShowDialog(this) != DialogResult.OK)
                    return false;

                //Remember last save as directory
                Solrato.InstrumentTerminal.Properties.Settings.Default.FirmwarePackageDir = Path.GetDirectoryName(saveFileDialog.FileName);

                // Only a successful SavePackage makes the chosen path the new _packageFileName,
                // through SetOpenFile.
                return SavePackage(saveFileDialog.FileName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Validation runs first. A failure shows only OK unless invalid packages are allowed. In
        /// that case Abort, Retry and Ignore are offered, and only Ignore goes on to save. The
        /// package is then closed, the temp file copied over the target, and the temp file reopened
        /// read-write.
        /// </summary>
        private bool SavePackage(string fileName)
        {
            try
            {
                ExitCode exitCode;
                string message;

                if (!Package.ValidatePackage(true, true, out exitCode, out message))
                {
                    MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
                    if (_allowInvalidPackagesCheckBox.Checked)
                    {
                        messageBoxButtons = MessageBoxButtons.AbortRetryIgnore;
                    }
                    if (MessageBox.Show(this, string.Format("{0}\n\nExit code: {1}", message, exitCode.ToString()), "Validation", messageBoxButtons, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1) != DialogResult.Ignore)
                        return false;
                }

                // Closing the package before the copy means File.Copy reads the temp file after
                // the package has closed it.
                Package.Close();

                //Don't have the temp file readonly
                FileInfo fileInfo = new FileInfo(TempFile.FileName);
                // Clearing just the read-only bit: attributes ReadOnly plus Archive become Archive
                // alone.
                if (fileInfo.IsReadOnly)
                    File.SetAttributes(TempFile.FileName, fileInfo.Attributes & (~FileAttributes.ReadOnly));

                File.Copy(TempFile.FileName, fileName, true);
                Package = FirmwarePackage.Open(TempFile.FileName, FileAccess.ReadWrite);

                SetOpenFile(fileName);
                UpdateGlobalUI();
                InitializeDirectoryTreeView();

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.ToString());
                return false;
            }
            finally
            {
                // If an exception came after Close, the package is reopened from the temp file so
                // the dialog stays usable.
                if (Package.IsClosed())
                {
                    Package = FirmwarePackage.Open(TempFile.FileName, FileAccess.ReadWrite);
                }
            }
        }

        /// <summary>
        /// Set by Open and New. Package is replaced each time the temp file is reopened after a
        /// save or deploy.
        /// </summary>
        public FirmwarePackage Package { get; set; }
        public TempFile TempFile { get; set; }

        private bool Save()
        {
            if (string.IsNullOrWhiteSpace(_packageFileName))
                return SaveAs();

            return SavePackage(_packageFileName);
        }

        /// <summary>
        /// Returns true when closing may go ahead. An unchanged or read-only package passes
        /// silently. Yes returns the result of Save, so a cancelled or failed save keeps the form
        /// open. No discards. Cancel, or closing the prompt, returns false.
        /// </summary>
        private bool QuerySave()
        {
            if (!Package.IsDirty || Package.IsReadOnly)
                return true;
            
            switch (MessageBox.Show(this,
                                    "Save changes in firmware package?",
                                    "Save Changes",
                                    MessageBoxButtons.YesNoCancel,
                                    MessageBoxIcon.Question))
            {
                case DialogResult.Yes:
                    return Save();

                case DialogResult.No:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// The first assignment creates the link and subscribes to its state changes. Every
        /// assignment then connects the same link to the new address.
        /// </summary>
        public InstrumentAddress Address
        {
            get { return _address; }
            set
            {
                if (_link == null)
                {
                    _link = new InstrumentLink();
                    _link.ConnectionStateChanged += _link_ConnectionStateChanged;
                }
                _address = value;
                _link.Connect(value);
            }
        }

        private void _saveButton_Click(object sender, EventArgs e)
        {
            try
            {
                Save();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void _saveAsButton_Click(object sender, EventArgs e)
        {
            try
            {
                SaveAs();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Close raises FormClosing, so the save prompt in QuerySave still applies.
        /// </summary>
        private void _closeButton_Click(object sender, EventArgs e)
        {
            try
            {
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Reports the validation result only; the package is not changed.
        /// </summary>
        private void _validateButton_Click(object sender, EventArgs e)
        {
            try
            {
                ExitCode exitCode;
                string message;
                if (!Package.ValidatePackage(true, true, out exitCode, out message))
                {
                    MessageBox.Show(this, string.Format("{0}\n\nExit code: {1}", message, exitCode.ToString()), "Validation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    MessageBox.Show(this, "No Errors/warnings detected.\n\nThe firmware package is valid.", "Validation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }


            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// The product name, version, firmware type and simulator controls start disabled, and only
        /// this check box unlocks them. Instrument types follow read-only state instead.
        /// </summary>
        private void _allowInvalidPackagesCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                _productNameTextBox.Enabled = _allowInvalidPackagesCheckBox.Checked;
                _productVersionTextBox.Enabled = _allowInvalidPackagesCheckBox.Checked;
                _firmwareTypeTextBox.Enabled = _allowInvalidPackagesCheckBox.Checked;
                _simulatorCheckBox.Enabled = _allowInvalidPackagesCheckBox.Checked;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void _link_ConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            try
            {
                // Relies on the order of the ConnectionState values: Online and every later value
                // enable deployment.
                _deployButton.Enabled = e.State >= ConnectionState.Online;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// The deployer is created and connected to Address on first use. If the deployment version
        /// policy is active, the user may switch it to Disabled. When the instrument reports valid
        /// information, both versions are shown for confirmation. The deployed content is the temp
        /// file as it stands after Close, not the file at _packageFileName.
        /// </summary>
        private void _deployButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (_deployer == null)
                {
                    _deployer = new InstrumentDeployer();
                    _deployer.Connect(Address);
                    _deployer.DeploymentReady += _deployer_DeploymentReady;
                    _deployer.DeploymentWarning += _deployer_DeploymentWarning;
                    _deployer.Progress += _deployer_Progress;
                }

                if (Settings.Default.Deployment.VersionPolicy != VersionPolicy.None && Settings.Default.Deployment.VersionPolicy != VersionPolicy.Disabled)
                {
                    if (MessageBox.Show(this,
                                            string.Format("The current version policy ({0}) may interfer with manual deployment.\n\nDo you want to turn it off?", Settings.Default.Deployment.VersionPolicy),
                                            "Deploy",
                                            MessageBoxButtons.YesNo,
                                            MessageBoxIcon.Question,
                                            MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        Settings.Default.Deployment.VersionPolicy = VersionPolicy.Disabled;
                    }
                }

                if (_deployer.Instrument.IsValid())
                {
                    if (MessageBox.Show(this,
                                            string.Format("Do you want to deploy the firmware in this package, version {0} to the connected instrument?\n\nThe current firmware version in the connected instrument is {1}.", Package.Header.ProductVersion, _deployer.Instrument.ProductVersion.ToString()),
                                            "Deploy",
                                            MessageBoxButtons.YesNo,
                                            MessageBoxIcon.Question,
                                            MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                        return;
                }

                Package.Close();
                // Deploying from a clone lets the finally block reopen the package on TempFile
                // while the deployer holds its own copy. The clone is disposed in
                // _deployer_DeploymentReady.
                _deployFile = TempFile.Clone();
                _deployer.StartDeployFirmwarePackage(_deployFile.FileName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            finally
            {
                if (Package.IsClosed())
                {
                    Package = FirmwarePackage.Open(TempFile.FileName, FileAccess.ReadWrite);
                }
            }
        }

        void _deployer_Progress(object sender, ProgressReportEventArgs e)
        {
            ProgressDialog.ShowProgress(this, e.PercentCompleted);
        }
                
        /// <summary>
        /// Retry only shows the same warning again. The loop ends on Abort or Ignore, and only
        /// Ignore tells the deployer to continue past the warning.
        /// </summary>
        void _deployer_DeploymentWarning(object sender, DeploymentWarningEventArgs e)
        {
            try
            {
                DialogResult result = DialogResult.Retry;
                do
                {
                    result = MessageBox.Show(this, e.Message, "Deployment Warning", MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Warning);
                } while (result != DialogResult.Abort && result != DialogResult.Ignore);

                if (result == DialogResult.Ignore)
                {
                    e.IgnoreWarning = true;
                }
                else
                {
                    e.IgnoreWarning = false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.ToString());
            }
        }

        /// <summary>
        /// Closes the progress display and disposes the deployment copy whatever the outcome. A
        /// success message is shown only when Successful is set.
        /// </summary>
        void _deployer_DeploymentReady(object sender, DeploymentReadyEventArgs e)
        {
            try
            {
                ProgressDialog.CloseProgress();
                _deployFile.Dispose();
                if (e.Successful)
                    MessageBox.Show("Deployed firmware package successfully!");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Checks only the name set, ignoring case. Bin and data are present only if the package
        /// listed them as directories.
        /// </summary>
        bool ContainsDirectoryNode(string name)
        {
            return _conditionalNodeNames.ContainsKey(name);
        }

        /// <summary>
        /// Picks the first unused "ConditionalData{i}" counting from 1: with ConditionalData1 and
        /// ConditionalData2 taken, it yields ConditionalData3. The new group exists only in the
        /// name set until files are added, and no package call is made here.
        /// </summary>
        private void _addConditionDeploymentDataButton_Click(object sender, EventArgs e)
        {
            try
            {
                int i = 1;
                string newDataGroupName;
                do
                {
                    newDataGroupName = string.Format("ConditionalData{0}", i);
                    i++;
                } while (ContainsDirectoryNode(newDataGroupName));

                _conditionalNodeNames.Add(newDataGroupName, newDataGroupName);
                InitializeDirectoryTreeView();
                SelectTreeViewDirectoryNode(newDataGroupName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Unsubscribes and disposes the link if FormClosing did not already do so.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            if (_link != null)
            {
                _link.ConnectionStateChanged -= _link_ConnectionStateChanged;
                _link.Dispose();
                _link = null;
            }
            base.OnClosed(e);
        }


        /// <summary>
        /// Edits a copy: the chosen file is copied into a new temp file, and the copy's read-only
        /// bit is cleared so it can be opened read-write. The original is untouched until a save.
        /// Setting Address before the package opens starts the instrument connection early.
        /// </summary>
        internal static void Open(IWin32Window parent, string fileName, InstrumentAddress address)
        {
            FirmwarePackageManagerDialogBox dialog = null;
            try
            {
                dialog = new FirmwarePackageManagerDialogBox();
                dialog.TempFile = new TempFile("~" + FirmwarePackage.FirmwarePackageFileExtenstion + "~"); 
                dialog.Address = address;
                File.Copy(fileName, dialog.TempFile.FileName, true);
                FileAttributes attrs = File.GetAttributes(dialog.TempFile.FileName);
                File.SetAttributes(dialog.TempFile.FileName, attrs & (~FileAttributes.ReadOnly));
                try
                {
                    dialog.Package = FirmwarePackage.Open(dialog.TempFile.FileName, FileAccess.ReadWrite);
                }
                catch (InstrumentCommunicationException ex)
                {
                    // Only the protected-package error falls back to read-only mode. Any other
                    // error goes to the outer handler, which disposes any opened package and
                    // reports the failure.
                    if (ex.Type != InstrumentCommunicationExitCodes.FirmwarePackageProtected)
                        throw;

                    if (MessageBox.Show(parent, "The firmware package is write protected.\r\n\r\nDo you want to open it in read only mode?", "", MessageBoxButtons.YesNo) != DialogResult.Yes)
                    {
                        // Declining read-only mode disposes the dialog without showing it.
                        dialog.Dispose();
                        return;
                    }

                    dialog.Package = FirmwarePackage.Open(dialog.TempFile.FileName, FileAccess.Read);
                }
                dialog.SetOpenFile(fileName);
                dialog.UpdateGlobalUI();
                dialog.InitializeDirectoryTreeView();
                dialog.Show(parent);
            }
            catch (Exception ex)
            {
                try
                {
                    if (dialog != null && dialog.Package != null) 
                        dialog.Package.Dispose();
                }
                catch { }

                MessageBox.Show(parent, "Failed to open firmware package: " + ex.ToString());
            }
        }

        /// <summary>
        /// Asks for a firmware directory, then creates an empty package in a new temp file and
        /// fills it with FirmwarePackageBuilder from the selected folder and the directory of the
        /// product solution file. Builder errors or warnings are reported without stopping.
        /// SetOpenFile(null) leaves no save path, so the first Save goes through SaveAs. On
        /// failure, the package and temp file are disposed.
        /// </summary>
        internal static void New(IWin32Window parent, InstrumentAddress address)
        {
            string selectedPath = "";

            BrowseForFirmwareDirectoryDialog dialog = new BrowseForFirmwareDirectoryDialog();
            if (dialog.DoModal(parent) != DialogResult.OK)
            {
                return;
            }

            selectedPath = dialog.SelectedPath;

            List<string> fileNames = new List<string>();
            fileNames.AddRange(Directory.GetFiles(selectedPath, "*.*", SearchOption.TopDirectoryOnly));

            FirmwarePackageManagerDialogBox dialog2 = null;
            try
            {
                dialog2 = new FirmwarePackageManagerDialogBox();
                dialog2.TempFile = new TempFile("~" + FirmwarePackage.FirmwarePackageFileExtenstion + "~");
                dialog2.Address = address;

                dialog2.Package = FirmwarePackage.Create(dialog2.TempFile.FileName);
                dialog2.SetOpenFile(null);
                FirmwarePackageBuilder builder = new FirmwarePackageBuilder(dialog.SelectedPath, Path.GetDirectoryName(dialog.ProductSolutionFile));
                builder.BuildFirmwarePackage(dialog2.Package);
                string errorWarningMessage = builder.GetErrorWarningMessage();
                if (!string.IsNullOrWhiteSpace(errorWarningMessage))
                {
                    MessageBox.Show(parent, errorWarningMessage, "Errors/Warnings", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                dialog2.UpdateGlobalUI();
                dialog2.InitializeDirectoryTreeView();
                dialog2.Show(parent);
            }
            catch (Exception ex)
            {
                try
                {
                    if (dialog2 != null)
                    {
                        if (dialog2.Package != null)
                            dialog2.Package.Dispose();

                        if (dialog2.TempFile != null)
                            dialog2.TempFile.Dispose();
                    }
                }
                catch { }

                MessageBox.Show(parent, "Failed to create new firmware package: " + ex.ToString());
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Owns the image list and error provider. Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private SplitContainer splitContainer1;
        private TreeView _treeView;
        private Panel _toolbarPanel;
        private Panel _workspacePanel;
        private ImageList _imageList;
        private TabControl _tabControl;
        private TabPage _headerPage;
        private Label label4;
        private Label label3;
        private TextBox _productVersionTextBox;
        private Label label2;
        private TextBox _productNameTextBox;
        private Label label1;
        private TabPage _binPage;
        private TabPage _binFilePage;
        private TabPage _dataPage;
        private TabPage _dataFilePage;
        private TextBox _instrumentTypesTextBox;
        private Label label6;
        private CheckBox _simulatorCheckBox;
        private Button _addBinaryFileButton;
        private Label label5;
        private Button _clearBinaryButton;
        private ListView _binaryFileListView;
        private ColumnHeader _binaryFilePropertyNameHeader;
        private ColumnHeader _binaryFilePropertyValueHeader;
        private Button _removeBinaryFileButton;
        private Button _clearAllDataFilesButton;
        private Button _addDataFilesButton;
        private Label label7;
        private Button _removeDataFileButton;
        private TextBox _dataFileTextBox;
        private Button _editDataButton;
        private ErrorProvider _errorProvider;
        private Button _saveDataFileButton;
        private Button _closeButton;
        private Button _saveAsButton;
        private Button _saveButton;
        private Button _validateButton;
        private CheckBox _allowInvalidPackagesCheckBox;
        private Button _deployButton;
        private Button _addConditionDeploymentDataButton;
        private TextBox _firmwareTypeTextBox;
        private Label label8;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The image names set here match the IMAGEKEY constants. All five fixed pages are added
        /// here, and the constructor then removes them. Save Updates has CausesValidation false, so
        /// clicking it does not raise the text box's Validating prompt. The data text box starts
        /// read-only with a 3276700-character limit. The tree shows no plus/minus buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FirmwarePackageManagerDialogBox));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this._treeView = new System.Windows.Forms.TreeView();
            this._imageList = new System.Windows.Forms.ImageList(this.components);
            this._tabControl = new System.Windows.Forms.TabControl();
            this._headerPage = new System.Windows.Forms.TabPage();
            this._firmwareTypeTextBox = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this._allowInvalidPackagesCheckBox = new System.Windows.Forms.CheckBox();
            this._simulatorCheckBox = new System.Windows.Forms.CheckBox();
            this._instrumentTypesTextBox = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this._productVersionTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this._productNameTextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this._binPage = new System.Windows.Forms.TabPage();
            this._clearBinaryButton = new System.Windows.Forms.Button();
            this._addBinaryFileButton = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this._binFilePage = new System.Windows.Forms.TabPage();
            this._binaryFileListView = new System.Windows.Forms.ListView();
            this._binaryFilePropertyNameHeader = new System.Windows.Forms.ColumnHeader();
            this._binaryFilePropertyValueHeader = new System.Windows.Forms.ColumnHeader();
            this._removeBinaryFileButton = new System.Windows.Forms.Button();
            this._dataPage = new System.Windows.Forms.TabPage();
            this._clearAllDataFilesButton = new System.Windows.Forms.Button();
            this._addDataFilesButton = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this._dataFilePage = new System.Windows.Forms.TabPage();
            this._saveDataFileButton = new System.Windows.Forms.Button();
            this._editDataButton = new System.Windows.Forms.Button();
            this._dataFileTextBox = new System.Windows.Forms.TextBox();
            this._removeDataFileButton = new System.Windows.Forms.Button();
            this._toolbarPanel = new System.Windows.Forms.Panel();
            this._deployButton = new System.Windows.Forms.Button();
            this._addConditionDeploymentDataButton = new System.Windows.Forms.Button();
            this._validateButton = new System.Windows.Forms.Button();
            this._closeButton = new System.Windows.Forms.Button();
            this._saveAsButton = new System.Windows.Forms.Button();
            this._saveButton = new System.Windows.Forms.Button();
            this._workspacePanel = new System.Windows.Forms.Panel();
            this._errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this._tabControl.SuspendLayout();
            this._headerPage.SuspendLayout();
            this._binPage.SuspendLayout();
            this._binFilePage.SuspendLayout();
            this._dataPage.SuspendLayout();
            this._dataFilePage.SuspendLayout();
            this._toolbarPanel.SuspendLayout();
            this._workspacePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this._treeView);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this._tabControl);
            this.splitContainer1.Size = new System.Drawing.Size(841, 885);
            this.splitContainer1.SplitterDistance = 278;
            this.splitContainer1.TabIndex = 0;
            // 
            // _treeView
            // 
            this._treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._treeView.HideSelection = false;
            this._treeView.ImageIndex = 0;
            this._treeView.ImageList = this._imageList;
            this._treeView.Location = new System.Drawing.Point(0, 0);
            this._treeView.Name = "_treeView";
            this._treeView.SelectedImageIndex = 0;
            this._treeView.ShowPlusMinus = false;
            this._treeView.Size = new System.Drawing.Size(278, 885);
            this._treeView.TabIndex = 0;
            this._treeView.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this._treeView_BeforeCollapse);
            this._treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this._treeView_AfterSelect);
            // 
            // _imageList
            // 
            this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
            this._imageList.TransparentColor = System.Drawing.Color.Magenta;
            this._imageList.Images.SetKeyName(0, "Dir");
            this._imageList.Images.SetKeyName(1, "File");
            this._imageList.Images.SetKeyName(2, "FileOpen");
            this._imageList.Images.SetKeyName(3, "ConditionalDir");
            // 
            // _tabControl
            // 
            this._tabControl.Controls.Add(this._headerPage);
            this._tabControl.Controls.Add(this._binPage);
            this._tabControl.Controls.Add(this._binFilePage);
            this._tabControl.Controls.Add(this._dataPage);
            this._tabControl.Controls.Add(this._dataFilePage);
            this._tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tabControl.Location = new System.Drawing.Point(0, 0);
            this._tabControl.Name = "_tabControl";
            this._tabControl.SelectedIndex = 0;
            this._tabControl.Size = new System.Drawing.Size(559, 885);
            this._tabControl.TabIndex = 0;
            // 
            // _headerPage
            // 
            this._headerPage.Controls.Add(this._firmwareTypeTextBox);
            this._headerPage.Controls.Add(this.label8);
            this._headerPage.Controls.Add(this._allowInvalidPackagesCheckBox);
            this._headerPage.Controls.Add(this._simulatorCheckBox);
            this._headerPage.Controls.Add(this._instrumentTypesTextBox);
            this._headerPage.Controls.Add(this.label6);
            this._headerPage.Controls.Add(this.label4);
            this._headerPage.Controls.Add(this.label3);
            this._headerPage.Controls.Add(this._productVersionTextBox);
            this._headerPage.Controls.Add(this.label2);
            this._headerPage.Controls.Add(this._productNameTextBox);
            this._headerPage.Controls.Add(this.label1);
            this._headerPage.Location = new System.Drawing.Point(4, 29);
            this._headerPage.Name = "_headerPage";
            this._headerPage.Padding = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this._headerPage.Size = new System.Drawing.Size(551, 852);
            this._headerPage.TabIndex = 0;
            this._headerPage.Text = "Header";
            this._headerPage.UseVisualStyleBackColor = true;
            // 
            // _firmwareTypeTextBox
            // 
            this._firmwareTypeTextBox.Enabled = false;
            this._firmwareTypeTextBox.Location = new System.Drawing.Point(158, 120);
            this._firmwareTypeTextBox.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._firmwareTypeTextBox.Name = "_firmwareTypeTextBox";
            this._firmwareTypeTextBox.Size = new System.Drawing.Size(364, 26);
            this._firmwareTypeTextBox.TabIndex = 5;
            this._firmwareTypeTextBox.Validating += new System.ComponentModel.CancelEventHandler(this._firmwareTypeTextBox_Validating);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(20, 123);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(116, 20);
            this.label8.TabIndex = 4;
            this.label8.Text = "Firmware Type:";
            // 
            // _allowInvalidPackagesCheckBox
            // 
            this._allowInvalidPackagesCheckBox.AutoSize = true;
            this._allowInvalidPackagesCheckBox.Location = new System.Drawing.Point(22, 662);
            this._allowInvalidPackagesCheckBox.Name = "_allowInvalidPackagesCheckBox";
            this._allowInvalidPackagesCheckBox.Size = new System.Drawing.Size(459, 24);
            this._allowInvalidPackagesCheckBox.TabIndex = 11;
            this._allowInvalidPackagesCheckBox.Text = "Allow invalid firmware packages (for internal testing purpose)";
            this._allowInvalidPackagesCheckBox.UseVisualStyleBackColor = true;
            this._allowInvalidPackagesCheckBox.CheckedChanged += new System.EventHandler(this._allowInvalidPackagesCheckBox_CheckedChanged);
            // 
            // _simulatorCheckBox
            // 
            this._simulatorCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._simulatorCheckBox.AutoSize = true;
            this._simulatorCheckBox.Enabled = false;
            this._simulatorCheckBox.Location = new System.Drawing.Point(22, 619);
            this._simulatorCheckBox.Name = "_simulatorCheckBox";
            this._simulatorCheckBox.Size = new System.Drawing.Size(102, 24);
            this._simulatorCheckBox.TabIndex = 10;
            this._simulatorCheckBox.Text = "Simulator";
            this._simulatorCheckBox.UseVisualStyleBackColor = true;
            this._simulatorCheckBox.CheckedChanged += new System.EventHandler(this._simulatorCheckBox_CheckedChanged);
            // 
            // _instrumentTypesTextBox
            // 
            this._instrumentTypesTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._instrumentTypesTextBox.Location = new System.Drawing.Point(158, 171);
            this._instrumentTypesTextBox.Multiline = true;
            this._instrumentTypesTextBox.Name = "_instrumentTypesTextBox";
            this._instrumentTypesTextBox.Size = new System.Drawing.Size(365, 370);
            this._instrumentTypesTextBox.TabIndex = 7;
            this._instrumentTypesTextBox.Validating += new System.ComponentModel.CancelEventHandler(this._instrumentTypesTextBox_Validating);
            // 
            // label6
            // 
            this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(156, 569);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(346, 20);
            this.label6.TabIndex = 9;
            this.label6.Text = "Press Ctrl+Enter between each instrument type.";
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(156, 546);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(334, 20);
            this.label4.TabIndex = 8;
            this.label4.Text = "Deploy only on one of these instrument types. ";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(20, 174);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(136, 20);
            this.label3.TabIndex = 6;
            this.label3.Text = "Instrument Types:";
            // 
            // _productVersionTextBox
            // 
            this._productVersionTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._productVersionTextBox.Enabled = false;
            this._productVersionTextBox.Location = new System.Drawing.Point(158, 69);
            this._productVersionTextBox.Name = "_productVersionTextBox";
            this._productVersionTextBox.Size = new System.Drawing.Size(365, 26);
            this._productVersionTextBox.TabIndex = 3;
            this._productVersionTextBox.Validating += new System.ComponentModel.CancelEventHandler(this._productVersionTextBox_Validating);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(20, 74);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(126, 20);
            this.label2.TabIndex = 2;
            this.label2.Text = "Product Version:";
            // 
            // _productNameTextBox
            // 
            this._productNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._productNameTextBox.Enabled = false;
            this._productNameTextBox.Location = new System.Drawing.Point(158, 23);
            this._productNameTextBox.Name = "_productNameTextBox";
            this._productNameTextBox.Size = new System.Drawing.Size(365, 26);
            this._productNameTextBox.TabIndex = 1;
            this._productNameTextBox.Validating += new System.ComponentModel.CancelEventHandler(this._productNameTextBox_Validating);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 28);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(114, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "Product Name:";
            // 
            // _binPage
            // 
            this._binPage.Controls.Add(this._clearBinaryButton);
            this._binPage.Controls.Add(this._addBinaryFileButton);
            this._binPage.Controls.Add(this.label5);
            this._binPage.Location = new System.Drawing.Point(4, 29);
            this._binPage.Name = "_binPage";
            this._binPage.Padding = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this._binPage.Size = new System.Drawing.Size(551, 852);
            this._binPage.TabIndex = 1;
            this._binPage.Text = "Binary Files";
            this._binPage.UseVisualStyleBackColor = true;
            // 
            // _clearBinaryButton
            // 
            this._clearBinaryButton.Location = new System.Drawing.Point(24, 142);
            this._clearBinaryButton.Name = "_clearBinaryButton";
            this._clearBinaryButton.Size = new System.Drawing.Size(182, 46);
            this._clearBinaryButton.TabIndex = 2;
            this._clearBinaryButton.Text = "&Clear...";
            this._clearBinaryButton.UseVisualStyleBackColor = true;
            this._clearBinaryButton.Click += new System.EventHandler(this._clearBinaryButton_Click);
            // 
            // _addBinaryFileButton
            // 
            this._addBinaryFileButton.Location = new System.Drawing.Point(24, 88);
            this._addBinaryFileButton.Name = "_addBinaryFileButton";
            this._addBinaryFileButton.Size = new System.Drawing.Size(182, 46);
            this._addBinaryFileButton.TabIndex = 1;
            this._addBinaryFileButton.Text = "&Add Binary File(s)...";
            this._addBinaryFileButton.UseVisualStyleBackColor = true;
            this._addBinaryFileButton.Click += new System.EventHandler(this._addBinaryFileButton_Click);
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label5.Location = new System.Drawing.Point(21, 20);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(523, 75);
            this.label5.TabIndex = 0;
            this.label5.Text = "The \"Bin\" folder contains the firmware executable files that are to be deployed in the %Bin% directory on the instrument.";
            // 
            // _binFilePage
            // 
            this._binFilePage.Controls.Add(this._binaryFileListView);
            this._binFilePage.Controls.Add(this._removeBinaryFileButton);
            this._binFilePage.Location = new System.Drawing.Point(4, 29);
            this._binFilePage.Name = "_binFilePage";
            this._binFilePage.Size = new System.Drawing.Size(550, 852);
            this._binFilePage.TabIndex = 2;
            this._binFilePage.Text = "binary file";
            this._binFilePage.UseVisualStyleBackColor = true;
            // 
            // _binaryFileListView
            // 
            this._binaryFileListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._binaryFileListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this._binaryFilePropertyNameHeader,
            this._binaryFilePropertyValueHeader});
            this._binaryFileListView.HideSelection = false;
            this._binaryFileListView.Location = new System.Drawing.Point(3, 85);
            this._binaryFileListView.Name = "_binaryFileListView";
            this._binaryFileListView.Size = new System.Drawing.Size(541, 759);
            this._binaryFileListView.TabIndex = 1;
            this._binaryFileListView.UseCompatibleStateImageBehavior = false;
            this._binaryFileListView.View = System.Windows.Forms.View.Details;
            // 
            // _binaryFilePropertyNameHeader
            // 
            this._binaryFilePropertyNameHeader.Text = "Property";
            this._binaryFilePropertyNameHeader.Width = 120;
            // 
            // _binaryFilePropertyValueHeader
            // 
            this._binaryFilePropertyValueHeader.Text = "Value";
            this._binaryFilePropertyValueHeader.Width = 2000;
            // 
            // _removeBinaryFileButton
            // 
            this._removeBinaryFileButton.Location = new System.Drawing.Point(15, 20);
            this._removeBinaryFileButton.Name = "_removeBinaryFileButton";
            this._removeBinaryFileButton.Size = new System.Drawing.Size(150, 37);
            this._removeBinaryFileButton.TabIndex = 0;
            this._removeBinaryFileButton.Text = "&Remove File...";
            this._removeBinaryFileButton.UseVisualStyleBackColor = true;
            this._removeBinaryFileButton.Click += new System.EventHandler(this._removeBinaryFileButton_Click);
            // 
            // _dataPage
            // 
            this._dataPage.Controls.Add(this._clearAllDataFilesButton);
            this._dataPage.Controls.Add(this._addDataFilesButton);
            this._dataPage.Controls.Add(this.label7);
            this._dataPage.Location = new System.Drawing.Point(4, 29);
            this._dataPage.Name = "_dataPage";
            this._dataPage.Size = new System.Drawing.Size(550, 852);
            this._dataPage.TabIndex = 3;
            this._dataPage.Text = "Data Files";
            this._dataPage.UseVisualStyleBackColor = true;
            // 
            // _clearAllDataFilesButton
            // 
            this._clearAllDataFilesButton.Location = new System.Drawing.Point(24, 142);
            this._clearAllDataFilesButton.Name = "_clearAllDataFilesButton";
            this._clearAllDataFilesButton.Size = new System.Drawing.Size(182, 46);
            this._clearAllDataFilesButton.TabIndex = 5;
            this._clearAllDataFilesButton.Text = "&Clear...";
            this._clearAllDataFilesButton.UseVisualStyleBackColor = true;
            this._clearAllDataFilesButton.Click += new System.EventHandler(this._clearAllDataFilesButton_Click);
            // 
            // _addDataFilesButton
            // 
            this._addDataFilesButton.Location = new System.Drawing.Point(24, 88);
            this._addDataFilesButton.Name = "_addDataFilesButton";
            this._addDataFilesButton.Size = new System.Drawing.Size(182, 46);
            this._addDataFilesButton.TabIndex = 4;
            this._addDataFilesButton.Text = "&Add Data File(s)...";
            this._addDataFilesButton.UseVisualStyleBackColor = true;
            this._addDataFilesButton.Click += new System.EventHandler(this._addDataFilesButton_Click);
            // 
            // label7
            // 
            this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label7.Location = new System.Drawing.Point(21, 20);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(522, 75);
            this.label7.TabIndex = 3;
            this.label7.Text = "The \"Data\" folder contains the firmware data files that are to be deployed in the %Data% directory on the instrument.";
            // 
            // _dataFilePage
            // 
            this._dataFilePage.Controls.Add(this._saveDataFileButton);
            this._dataFilePage.Controls.Add(this._editDataButton);
            this._dataFilePage.Controls.Add(this._dataFileTextBox);
            this._dataFilePage.Controls.Add(this._removeDataFileButton);
            this._dataFilePage.Location = new System.Drawing.Point(4, 29);
            this._dataFilePage.Name = "_dataFilePage";
            this._dataFilePage.Size = new System.Drawing.Size(550, 852);
            this._dataFilePage.TabIndex = 4;
            this._dataFilePage.Text = "data file";
            this._dataFilePage.UseVisualStyleBackColor = true;
            // 
            // _saveDataFileButton
            // 
            this._saveDataFileButton.CausesValidation = false;
            this._saveDataFileButton.Location = new System.Drawing.Point(345, 20);
            this._saveDataFileButton.Name = "_saveDataFileButton";
            this._saveDataFileButton.Size = new System.Drawing.Size(150, 37);
            this._saveDataFileButton.TabIndex = 2;
            this._saveDataFileButton.Text = "Save &Updates";
            this._saveDataFileButton.UseVisualStyleBackColor = true;
            this._saveDataFileButton.Visible = false;
            this._saveDataFileButton.Click += new System.EventHandler(this._saveDataFileButton_Click);
            // 
            // _editDataButton
            // 
            this._editDataButton.Location = new System.Drawing.Point(186, 20);
            this._editDataButton.Name = "_editDataButton";
            this._editDataButton.Size = new System.Drawing.Size(150, 37);
            this._editDataButton.TabIndex = 1;
            this._editDataButton.Text = "&Edit";
            this._editDataButton.UseVisualStyleBackColor = true;
            this._editDataButton.Click += new System.EventHandler(this._editDataButton_Click);
            // 
            // _dataFileTextBox
            // 
            this._dataFileTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._dataFileTextBox.Font = new System.Drawing.Font("Courier New", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this._dataFileTextBox.Location = new System.Drawing.Point(4, 71);
            this._dataFileTextBox.MaxLength = 3276700;
            this._dataFileTextBox.Multiline = true;
            this._dataFileTextBox.Name = "_dataFileTextBox";
            this._dataFileTextBox.ReadOnly = true;
            this._dataFileTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this._dataFileTextBox.Size = new System.Drawing.Size(542, 776);
            this._dataFileTextBox.TabIndex = 3;
            this._dataFileTextBox.WordWrap = false;
            this._dataFileTextBox.TextChanged += new System.EventHandler(this._dataFileTextBox_TextChanged);
            this._dataFileTextBox.Validating += new System.ComponentModel.CancelEventHandler(this._dataFileTextBox_Validating);
            // 
            // _removeDataFileButton
            // 
            this._removeDataFileButton.Location = new System.Drawing.Point(15, 20);
            this._removeDataFileButton.Name = "_removeDataFileButton";
            this._removeDataFileButton.Size = new System.Drawing.Size(150, 37);
            this._removeDataFileButton.TabIndex = 0;
            this._removeDataFileButton.Text = "&Remove File...";
            this._removeDataFileButton.UseVisualStyleBackColor = true;
            this._removeDataFileButton.Click += new System.EventHandler(this._removeDataFileButton_Click);
            // 
            // _toolbarPanel
            // 
            this._toolbarPanel.Controls.Add(this._deployButton);
            this._toolbarPanel.Controls.Add(this._addConditionDeploymentDataButton);
            this._toolbarPanel.Controls.Add(this._validateButton);
            this._toolbarPanel.Controls.Add(this._closeButton);
            this._toolbarPanel.Controls.Add(this._saveAsButton);
            this._toolbarPanel.Controls.Add(this._saveButton);
            this._toolbarPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this._toolbarPanel.Location = new System.Drawing.Point(841, 0);
            this._toolbarPanel.Name = "_toolbarPanel";
            this._toolbarPanel.Size = new System.Drawing.Size(182, 885);
            this._toolbarPanel.TabIndex = 0;
            // 
            // _deployButton
            // 
            this._deployButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._deployButton.Location = new System.Drawing.Point(14, 158);
            this._deployButton.Name = "_deployButton";
            this._deployButton.Size = new System.Drawing.Size(154, 40);
            this._deployButton.TabIndex = 3;
            this._deployButton.Text = "&Deploy...";
            this._deployButton.UseVisualStyleBackColor = true;
            this._deployButton.Click += new System.EventHandler(this._deployButton_Click);
            // 
            // _addConditionDeploymentDataButton
            // 
            this._addConditionDeploymentDataButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._addConditionDeploymentDataButton.Location = new System.Drawing.Point(14, 257);
            this._addConditionDeploymentDataButton.Name = "_addConditionDeploymentDataButton";
            this._addConditionDeploymentDataButton.Size = new System.Drawing.Size(154, 71);
            this._addConditionDeploymentDataButton.TabIndex = 4;
            this._addConditionDeploymentDataButton.Text = "&Add New Data Group...";
            this._addConditionDeploymentDataButton.UseVisualStyleBackColor = true;
            this._addConditionDeploymentDataButton.Click += new System.EventHandler(this._addConditionDeploymentDataButton_Click);
            // 
            // _validateButton
            // 
            this._validateButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._validateButton.Location = new System.Drawing.Point(14, 111);
            this._validateButton.Name = "_validateButton";
            this._validateButton.Size = new System.Drawing.Size(154, 40);
            this._validateButton.TabIndex = 2;
            this._validateButton.Text = "&Validate";
            this._validateButton.UseVisualStyleBackColor = true;
            this._validateButton.Click += new System.EventHandler(this._validateButton_Click);
            // 
            // _closeButton
            // 
            this._closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._closeButton.Location = new System.Drawing.Point(14, 831);
            this._closeButton.Name = "_closeButton";
            this._closeButton.Size = new System.Drawing.Size(154, 40);
            this._closeButton.TabIndex = 5;
            this._closeButton.Text = "Close";
            this._closeButton.UseVisualStyleBackColor = true;
            this._closeButton.Click += new System.EventHandler(this._closeButton_Click);
            // 
            // _saveAsButton
            // 
            this._saveAsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._saveAsButton.Location = new System.Drawing.Point(14, 63);
            this._saveAsButton.Name = "_saveAsButton";
            this._saveAsButton.Size = new System.Drawing.Size(154, 40);
            this._saveAsButton.TabIndex = 1;
            this._saveAsButton.Text = "Save &As...";
            this._saveAsButton.UseVisualStyleBackColor = true;
            this._saveAsButton.Click += new System.EventHandler(this._saveAsButton_Click);
            // 
            // _saveButton
            // 
            this._saveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._saveButton.Location = new System.Drawing.Point(14, 15);
            this._saveButton.Name = "_saveButton";
            this._saveButton.Size = new System.Drawing.Size(154, 40);
            this._saveButton.TabIndex = 0;
            this._saveButton.Text = "&Save";
            this._saveButton.UseVisualStyleBackColor = true;
            this._saveButton.Click += new System.EventHandler(this._saveButton_Click);
            // 
            // _workspacePanel
            // 
            this._workspacePanel.Controls.Add(this.splitContainer1);
            this._workspacePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._workspacePanel.Location = new System.Drawing.Point(0, 0);
            this._workspacePanel.Name = "_workspacePanel";
            this._workspacePanel.Size = new System.Drawing.Size(841, 885);
            this._workspacePanel.TabIndex = 2;
            // 
            // _errorProvider
            // 
            this._errorProvider.ContainerControl = this;
            // 
            // FirmwarePackageManagerDialogBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1023, 885);
            this.Controls.Add(this._workspacePanel);
            this.Controls.Add(this._toolbarPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "FirmwarePackageManagerDialogBox";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Firmware Package Manager";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FirmwarePackageManagerDialogBox_FormClosing);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this._tabControl.ResumeLayout(false);
            this._headerPage.ResumeLayout(false);
            this._headerPage.PerformLayout();
            this._binPage.ResumeLayout(false);
            this._binFilePage.ResumeLayout(false);
            this._dataPage.ResumeLayout(false);
            this._dataFilePage.ResumeLayout(false);
            this._dataFilePage.PerformLayout();
            this._toolbarPanel.ResumeLayout(false);
            this._workspacePanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
