namespace InstrumentSimulator
{
    partial class BufferControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._dRadioButton = new System.Windows.Forms.RadioButton();
            this._cRadioButton = new System.Windows.Forms.RadioButton();
            this._bRadioButton = new System.Windows.Forms.RadioButton();
            this._aRadioButton = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // _dRadioButton
            // 
            this._dRadioButton.Appearance = System.Windows.Forms.Appearance.Button;
            this._dRadioButton.Image = global::InstrumentSimulator.Properties.Resources.flask;
            this._dRadioButton.Location = new System.Drawing.Point(1, 114);
            this._dRadioButton.Name = "_dRadioButton";
            this._dRadioButton.Size = new System.Drawing.Size(56, 38);
            this._dRadioButton.TabIndex = 4;
            this._dRadioButton.TabStop = true;
            this._dRadioButton.Text = "D";
            this._dRadioButton.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this._dRadioButton.UseVisualStyleBackColor = true;
            // 
            // _cRadioButton
            // 
            this._cRadioButton.Appearance = System.Windows.Forms.Appearance.Button;
            this._cRadioButton.Image = global::InstrumentSimulator.Properties.Resources.flask;
            this._cRadioButton.Location = new System.Drawing.Point(2, 76);
            this._cRadioButton.Name = "_cRadioButton";
            this._cRadioButton.Size = new System.Drawing.Size(56, 38);
            this._cRadioButton.TabIndex = 3;
            this._cRadioButton.TabStop = true;
            this._cRadioButton.Text = "C";
            this._cRadioButton.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this._cRadioButton.UseVisualStyleBackColor = true;
            // 
            // _bRadioButton
            // 
            this._bRadioButton.Appearance = System.Windows.Forms.Appearance.Button;
            this._bRadioButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._bRadioButton.ForeColor = System.Drawing.SystemColors.ButtonShadow;
            this._bRadioButton.Image = global::InstrumentSimulator.Properties.Resources.flask;
            this._bRadioButton.Location = new System.Drawing.Point(2, 38);
            this._bRadioButton.Name = "_bRadioButton";
            this._bRadioButton.Size = new System.Drawing.Size(56, 38);
            this._bRadioButton.TabIndex = 2;
            this._bRadioButton.TabStop = true;
            this._bRadioButton.Text = "B";
            this._bRadioButton.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this._bRadioButton.UseVisualStyleBackColor = true;
            // 
            // _aRadioButton
            // 
            this._aRadioButton.Appearance = System.Windows.Forms.Appearance.Button;
            this._aRadioButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._aRadioButton.Image = global::InstrumentSimulator.Properties.Resources.flask;
            this._aRadioButton.Location = new System.Drawing.Point(2, 0);
            this._aRadioButton.Name = "_aRadioButton";
            this._aRadioButton.Size = new System.Drawing.Size(56, 38);
            this._aRadioButton.TabIndex = 1;
            this._aRadioButton.TabStop = true;
            this._aRadioButton.Text = "A";
            this._aRadioButton.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this._aRadioButton.UseVisualStyleBackColor = true;
            // 
            // BufferControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this._dRadioButton);
            this.Controls.Add(this._cRadioButton);
            this.Controls.Add(this._bRadioButton);
            this.Controls.Add(this._aRadioButton);
            this.Name = "BufferControl";
            this.Size = new System.Drawing.Size(60, 155);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.RadioButton _aRadioButton;
        private System.Windows.Forms.RadioButton _bRadioButton;
        private System.Windows.Forms.RadioButton _cRadioButton;
        private System.Windows.Forms.RadioButton _dRadioButton;
    }
}
