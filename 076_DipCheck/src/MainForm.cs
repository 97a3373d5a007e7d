/*
 * Hosts the application's MDI window and its menu bar. File items open a saved file in a viewer
 * chosen by extension, or open an instrument-reading window or an online detector view; the About
 * item shows a modal dialog. Holding Ctrl while choosing the instrument or detector item brings an
 * existing window of that kind to the front instead of opening another. The constructor that takes
 * an instrument address stores it in Global and sets the override flag. Each clickable menu
 * property's setter moves its Click handler from the old item to the new one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Solrato.InstrumentCommunication;
using Microsoft.VisualBasic.CompilerServices;

namespace DipCheck
{
    public class MainForm : Form
    {
        private IContainer components;

        /// <summary>
        /// Each backing field is reached through its same-named property; for clickable items, the
        /// setter also wires the Click handler.
        /// </summary>
        [AccessedThroughProperty("MainMenu1")]
        private MainMenu _MainMenu1;

        [AccessedThroughProperty("_fileMenu")]
        private MenuItem __fileMenu;

        [AccessedThroughProperty("_fileOpenMenu")]
        private MenuItem __fileOpenMenu;

        [AccessedThroughProperty("_fileInstrumentMenu")]
        private MenuItem __fileInstrumentMenu;

        [AccessedThroughProperty("_fileDetectorViewMenu")]
        private MenuItem __fileDetectorViewMenu;
        [AccessedThroughProperty("_aboutMenu")]

        private MenuItem __aboutMenu;
        [AccessedThroughProperty("_aboutMenuItem")]

        private MenuItem __aboutMenuItem;
        [AccessedThroughProperty("_fileSeparatorMenu")]
        private MenuItem __fileSeparatorMenu;

        /// <summary>
        /// Chains to the parameterless constructor first, which clears the override flag. Only
        /// after that is a non-null address stored and the flag set, so a null address leaves the
        /// flag false.
        /// </summary>
        public MainForm(InstrumentAddress instrumentAddress) : this()
        {
            if (instrumentAddress != null)
            {
                Global.OverridenInstrumentAddress = instrumentAddress;
                Global.OverrideInstrumentAddressInConfiguraiton = true;
            }
        }

        public MainForm()
        {
            Global.OverrideInstrumentAddressInConfiguraiton = false;
            this.InitializeComponent();
            this.Text = My.MySettingsProperty.Settings.caption;
        }

        /// <summary>
        /// The MainMenu was created with the components container, so disposing the container also
        /// disposes the menu.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        internal virtual MainMenu MainMenu1
        {
            get
            {
                return this._MainMenu1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._MainMenu1 = value;
            }
        }

        internal virtual MenuItem _fileMenu
        {
            get
            {
                return this.__fileMenu;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this.__fileMenu = value;
            }
        }

        internal virtual MenuItem _fileOpenMenu
        {
            get
            {
                return this.__fileOpenMenu;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Delegates built from the same method compare equal, so -= detaches the handler
                // attached to the previous item before the new item is hooked.
                EventHandler handler = new EventHandler(this._fileOpenMenu_Click);
                if (this.__fileOpenMenu != null)
                {
                    this.__fileOpenMenu.Click -= handler;
                }

                this.__fileOpenMenu = value;
                if (this.__fileOpenMenu != null)
                {
                    this.__fileOpenMenu.Click += handler;
                }
            }
        }

        internal virtual MenuItem _fileInstrumentMenu
        {
            get
            {
                return this.__fileInstrumentMenu;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = new EventHandler(this._fileInstrumentMenu_Click);
                if (this.__fileInstrumentMenu != null)
                {
                    this.__fileInstrumentMenu.Click -= handler;
                }

                this.__fileInstrumentMenu = value;
                if (this.__fileInstrumentMenu != null)
                {
                    this.__fileInstrumentMenu.Click += handler;
                }
            }
        }

        internal virtual MenuItem _fileDetectorViewMenu
        {
            get
            {
                return this.__fileDetectorViewMenu;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = new EventHandler(this._fileDetectorViewMenu_Click);
                if (this.__fileDetectorViewMenu != null)
                {
                    this.__fileDetectorViewMenu.Click -= handler;
                }

                this.__fileDetectorViewMenu = value;
                if (this.__fileDetectorViewMenu != null)
                {
                    this.__fileDetectorViewMenu.Click += handler;
                }
            }
        }
        internal virtual MenuItem _aboutMenu
        {
            get
            {
                return this.__aboutMenu;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this.__aboutMenu = value;
            }
        }
        internal virtual MenuItem _aboutMenuItem
        {
            get
            {
                return this.__aboutMenuItem;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = new EventHandler(this._aboutMenuItem_Click);
                if (this.__aboutMenuItem != null)
                {
                    this.__aboutMenuItem.Click -= handler;
                }

                this.__aboutMenuItem = value;
                if (this.__aboutMenuItem != null)
                {
                    this.__aboutMenuItem.Click += handler;
                }
            }
        }

        internal virtual MenuItem _fileSeparatorMenu
        {
            get
            {
                return this.__fileSeparatorMenu;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this.__fileSeparatorMenu = value;
            }
        }

        /// <summary>
        /// Builds the menu bar. File holds the open, instrument and detector items plus a "-"
        /// separator, and About holds one item. Ctrl+1 and Ctrl+2 are the shortcuts for the
        /// instrument and detector items. The form is an MDI container scaled by DPI from a 144-DPI
        /// design.
        /// </summary>
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.MainMenu1 = new MainMenu(this.components);
            this._fileMenu = new MenuItem();
            this._fileOpenMenu = new MenuItem();
            this._fileInstrumentMenu = new MenuItem();
            this._fileDetectorViewMenu = new MenuItem();
            this._fileSeparatorMenu = new MenuItem();
            this._aboutMenu = new MenuItem();
            this._aboutMenuItem = new MenuItem();
            this.SuspendLayout();
            this.MainMenu1.MenuItems.AddRange(new MenuItem[] { this._fileMenu, this._aboutMenu });
            this._fileMenu.Index = 0;
            this._fileMenu.MenuItems.AddRange(new MenuItem[] { this._fileOpenMenu, this._fileInstrumentMenu, this._fileDetectorViewMenu, this._fileSeparatorMenu });
            this._fileMenu.MergeType = MenuMerge.MergeItems;
            this._fileMenu.Text = "&File";
            this._fileOpenMenu.Index = 0;
            this._fileOpenMenu.Text = "&Open Dip File";
            this._fileInstrumentMenu.Index = 1;
            this._fileInstrumentMenu.Shortcut = Shortcut.Ctrl1;
            this._fileInstrumentMenu.Text = "Dip check";
            this._fileDetectorViewMenu.Index = 2;
            this._fileDetectorViewMenu.Shortcut = Shortcut.Ctrl2;
            this._fileDetectorViewMenu.Text = "Detector View";
            this._fileSeparatorMenu.Index = 3;
            this._fileSeparatorMenu.Text = "-";
            this._aboutMenu.Index = 1;
            this._aboutMenu.MenuItems.AddRange(new MenuItem[] { this._aboutMenuItem });
            this._aboutMenu.MergeOrder = 1;
            this._aboutMenu.MergeType = MenuMerge.Remove;
            this._aboutMenu.Text = "&About";
            this._aboutMenuItem.Index = 0;
            this._aboutMenuItem.Text = "About";
            this.AutoScaleDimensions = new SizeF(144, 144);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(1600, 977);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.Menu = this.MainMenu1;
            this.Name = "MainForm";
            this.Text = "Main - Dip Check";
            this.ResumeLayout(false);
        }
        /// <summary>
        /// Starts the dialog in the folder of the last opened file when that file still exists;
        /// otherwise it starts in the application startup folder.
        /// </summary>
        private void _fileOpenMenu_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog dlg = new OpenFileDialog();
                string openPath = My.MySettingsProperty.Settings.openPath;
                if (!File.Exists(openPath))
                {
                    dlg.InitialDirectory = Application.StartupPath;
                }
                else
                {
                    dlg.InitialDirectory = Path.GetDirectoryName(My.MySettingsProperty.Settings.openPath);
                }

                dlg.Filter = "blr files (*.blr)|*.blr|Detector view files (*.det)|*.det|All files (*.*)|*.*";
                // FilterIndex is 1-based, so 3 preselects "All files".
                dlg.FilterIndex = 3;
                // RestoreDirectory puts the process's current directory back after the dialog
                // closes.
                dlg.RestoreDirectory = true;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    this.Cursor = Cursors.WaitCursor;
                    // The extension test ignores case, so "a.DET" opens a detector view. Files
                    // ending in .blr, and files with any other extension, go to ViewFromFileForm.
                    if (dlg.FileName.EndsWith(".det", StringComparison.OrdinalIgnoreCase))
                    {
                        DetectorViewForm detectorViewForm = new DetectorViewForm();
                        detectorViewForm.MdiParent = this;
                        // The child is shown before LoadFile runs, so it is already visible inside
                        // the parent while the file loads.
                        detectorViewForm.Show();
                        detectorViewForm.LoadFile(dlg.FileName);
                    }
                    else
                    {
                        ViewFromFileForm viewFromFileForm = new ViewFromFileForm();
                        viewFromFileForm.MdiParent = this;
                        viewFromFileForm.Show();
                        viewFromFileForm.LoadFile(dlg.FileName, "");
                    }

                    // The path is saved only when loading did not throw. A load failure jumps to
                    // the catch and keeps the earlier openPath.
                    My.MySettingsProperty.Settings.openPath = dlg.FileName;
                    My.MySettingsProperty.Settings.Save();
                }
            }
            catch (Exception exc)
            {
                ProjectData.SetProjectError(exc);
                Exception exception = exc;
                ExceptionMessage.Show(exception);
                ProjectData.ClearProjectError();
            }
            finally
            {
                // Restores the default cursor on every exit path, including a cancelled dialog.
                this.Cursor = Cursors.Default;
            }
        }

        private void _fileInstrumentMenu_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // With Ctrl held, the first open ReadDipsFromInstrumentForm is activated and the
                // method returns, and the finally block still resets the cursor. Without Ctrl, or
                // when no such window is open, a new one is created.
                if (My.MyProject.Computer.Keyboard.CtrlKeyDown)
                {
                    foreach (Form item in this.MdiChildren)
                    {
                        if (item is ReadDipsFromInstrumentForm)
                        {
                            item.Activate();
                            return;
                        }
                    }
                }

                ReadDipsFromInstrumentForm readDipsForm = new ReadDipsFromInstrumentForm();
                readDipsForm.MdiParent = this;
                readDipsForm.Show();
            }
            catch (Exception exc)
            {
                ProjectData.SetProjectError(exc);
                Exception exception = exc;
                ExceptionMessage.Show(exception);
                ProjectData.ClearProjectError();
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void _fileDetectorViewMenu_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // Same Ctrl rule as the instrument item, applied to DetectorViewForm; a window
                // opened from a .det file also counts as a match.
                if (My.MyProject.Computer.Keyboard.CtrlKeyDown)
                {
                    foreach (Form item in this.MdiChildren)
                    {
                        if (item is DetectorViewForm)
                        {
                            item.Activate();
                            return;
                        }
                    }
                }

                // Unlike the .det path in _fileOpenMenu_Click, this window is shown without
                // calling LoadFile.
                DetectorViewForm detectorViewFormOnline = new DetectorViewForm();
                detectorViewFormOnline.MdiParent = this;
                detectorViewFormOnline.Show();
            }
            catch (Exception exc)
            {
                ProjectData.SetProjectError(exc);
                Exception exception = exc;
                ExceptionMessage.Show(exception);
                ProjectData.ClearProjectError();
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
        private void _aboutMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                var form = new AboutForm();
                // ShowDialog blocks until the About form closes. Exceptions from creating or
                // showing it are reported through ExceptionMessage.
                form.ShowDialog();
            }
            catch (Exception exc)
            {
                ProjectData.SetProjectError(exc);
                Exception exception = exc;
                ExceptionMessage.Show(exception);
                ProjectData.ClearProjectError();
            }
        }
    }
}
