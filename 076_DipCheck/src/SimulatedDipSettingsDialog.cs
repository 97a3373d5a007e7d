using System.Windows.Forms;

namespace DipCheck
{
    [Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public class SimulatedDipSettingsDialog : System.Windows.Forms.Form
    {

        // Form overrides dispose to clean up the component list.
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components is not null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        // Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;
        internal virtual System.Windows.Forms.GroupBox GroupBox1
        {
            get
            {
                return _GroupBox1;
            }

            [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualBasic.Editors", "18.0.0.0"), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _GroupBox1 = value;
            }
        }

        private System.Windows.Forms.GroupBox _GroupBox1;
        internal virtual System.Windows.Forms.TextBox _formulaTextBox
        {
            get
            {
                return __formulaTextBox;
            }

            [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualBasic.Editors", "18.0.0.0"), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                __formulaTextBox = value;
            }
        }

        private System.Windows.Forms.TextBox __formulaTextBox;

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new(typeof(SimulatedDipSettingsDialog));
            GroupBox1 = new GroupBox();
            _formulaTextBox = new TextBox();
            GroupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // GroupBox1
            // 
            GroupBox1.Controls.Add(_formulaTextBox);
            GroupBox1.Location = new System.Drawing.Point(18, 18);
            GroupBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            GroupBox1.Name = "GroupBox1";
            GroupBox1.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            GroupBox1.Size = new System.Drawing.Size(550, 208);
            GroupBox1.TabIndex = 1;
            GroupBox1.TabStop = false;
            GroupBox1.Text = "Dip formula";
            // 
            // _formulaTextBox
            // 
            _formulaTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            _formulaTextBox.Location = new System.Drawing.Point(24, 29);
            _formulaTextBox.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            _formulaTextBox.Multiline = true;
            _formulaTextBox.Name = "_formulaTextBox";
            _formulaTextBox.ReadOnly = true;
            _formulaTextBox.Size = new System.Drawing.Size(507, 166);
            _formulaTextBox.TabIndex = 3;
            _formulaTextBox.Text = resources.GetString("_formulaTextBox.Text");
            // 
            // SimulatedDipSettingsDialog
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(144F, 144F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(1200, 808);
            Controls.Add(GroupBox1);
            Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            Name = "SimulatedDipSettingsDialog";
            Text = "SimulatedDipSettingsDialog";
            GroupBox1.ResumeLayout(false);
            GroupBox1.PerformLayout();
            ResumeLayout(false);
        }

        public SimulatedDipSettingsDialog()
        {
            InitializeComponent();
        }
    }
}
