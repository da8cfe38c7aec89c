/*
 * A small fixed-size About dialog, centred on its parent, that shows the program's name and a
 * single OK button.
 */
using System.Windows.Forms;
using System.ComponentModel;

namespace Sted
{
    public class About : Form
    {
        #region Constructor
        public About()
        {
            InitializeComponent();
        }
        #endregion

        #region InitializeComponent
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.Windows.Forms.Label _name;
        /// <summary>
        /// This button is both the accept and the cancel button and returns DialogResult.OK, so
        /// Enter, Escape or a click all close the dialog with OK.
        /// </summary>
        private System.Windows.Forms.Button _ok;

        private void InitializeComponent()
        {
            this._name = new System.Windows.Forms.Label();
            this._ok = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _name
            // 
            this._name.AutoSize = true;
            this._name.Location = new System.Drawing.Point(12, 15);
            this._name.Name = "_name";
            this._name.Size = new System.Drawing.Size(124, 13);
            this._name.TabIndex = 0;
            this._name.Text = "Sted - Subtitles Editor";
            // 
            // _ok
            // 
            this._ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._ok.Location = new System.Drawing.Point(127, 45);
            this._ok.Name = "_ok";
            this._ok.Size = new System.Drawing.Size(75, 23);
            this._ok.TabIndex = 1;
            this._ok.Text = "OK";
            this._ok.UseVisualStyleBackColor = true;
            // 
            // About
            // 
            this.AcceptButton = this._ok;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._ok;
            this.ClientSize = new System.Drawing.Size(214, 80);
            this.Controls.Add(this._ok);
            this.Controls.Add(this._name);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "About";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "About Sted";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
