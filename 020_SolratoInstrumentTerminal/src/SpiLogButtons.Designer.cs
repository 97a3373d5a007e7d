namespace Solrato.InstrumentTerminal
{
    partial class SpiLogButtons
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

        private void InitializeComponent()
        {
            this._firstButton = new System.Windows.Forms.Button();
            this._secondButton = new System.Windows.Forms.Button();
            this._thirdButton = new System.Windows.Forms.Button();
            this._forthButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _firstButton
            // 
            this._firstButton.Location = new System.Drawing.Point(0, 0);
            this._firstButton.Name = "_firstButton";
            this._firstButton.Size = new System.Drawing.Size(29, 27);
            this._firstButton.TabIndex = 0;
            this._firstButton.Text = "1";
            this._firstButton.UseVisualStyleBackColor = true;
            // 
            // _secondButton
            // 
            this._secondButton.Location = new System.Drawing.Point(29, 0);
            this._secondButton.Name = "_secondButton";
            this._secondButton.Size = new System.Drawing.Size(29, 27);
            this._secondButton.TabIndex = 1;
            this._secondButton.Text = "2";
            this._secondButton.UseVisualStyleBackColor = true;
            // 
            // _thirdButton
            // 
            this._thirdButton.Location = new System.Drawing.Point(58, 0);
            this._thirdButton.Name = "_thirdButton";
            this._thirdButton.Size = new System.Drawing.Size(29, 27);
            this._thirdButton.TabIndex = 2;
            this._thirdButton.Text = "3";
            this._thirdButton.UseVisualStyleBackColor = true;
            // 
            // _forthButton
            // 
            this._forthButton.Location = new System.Drawing.Point(87, 0);
            this._forthButton.Name = "_forthButton";
            this._forthButton.Size = new System.Drawing.Size(29, 27);
            this._forthButton.TabIndex = 3;
            this._forthButton.Text = "4";
            this._forthButton.UseVisualStyleBackColor = true;
            // 
            // SpiLogButtons
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._forthButton);
            this.Controls.Add(this._thirdButton);
            this.Controls.Add(this._secondButton);
            this.Controls.Add(this._firstButton);
            this.Name = "SpiLogButtons";
            this.Size = new System.Drawing.Size(115, 27);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button _firstButton;
        private System.Windows.Forms.Button _secondButton;
        private System.Windows.Forms.Button _thirdButton;
        private System.Windows.Forms.Button _forthButton;
    }
}
