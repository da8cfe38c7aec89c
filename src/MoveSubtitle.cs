/*
 * Dialog that shifts a set of subtitles by one time offset. The read-only old time is the first
 * element's start, and the user edits either the new time, the offset, or the sign button. Each of
 * these edits recomputes the other values through one shared handler. Apply converts the signed
 * offset to milliseconds and calls Move on every element, which changes the caller's objects in
 * place.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

namespace Sted
{
    public class MoveSubtitle : Form
    {
        #region Constructor
        List<SubtitleElement> _elements;
        /// <summary>
        /// Set while the handler writes to pickers, because each write raises ValueChanged again
        /// and would re-enter it.
        /// </summary>
        bool _updating;
        /// <summary>
        /// True means the offset is added to the old time, false means subtracted; it drives the
        /// sign button image.
        /// </summary>
        bool _positive_offset;

        public MoveSubtitle(List<SubtitleElement> elements)
        {
            InitializeComponent();

            // With a null or empty list nothing is set up, and the Load handler closes the dialog.
            if (elements != null && elements.Count > 0)
            {
                this._elements = elements;
                this.Text = "Move " + elements.Count + " Subtitles";

                _old.Time = _elements[0].Start;
                _new.Time = _elements[0].Start;

                _positive_offset = true;
                _updating = false;
            }
        }

        private void MoveSubtitle_Load(object sender, EventArgs e)
        {
            if (_elements == null || _elements.Count == 0)
                Close();
        }
        #endregion

        #region Controls
        private void _ValueChanged(object sender, EventArgs e)
        {
            // Setting a TimePicker's Time changes up to four spinners, each raising ValueChanged;
            // the flag turns those nested calls into no-ops.
            if (!_updating)
            {
                _updating = true;
                if (sender == _offset)
                {
                    // A negative shift is capped at the old time itself, so the result stops at
                    // zero: old 00:00:05 minus offset 8 s gives 00:00:00.
                    _new.Time = _positive_offset ? _old.Time + _offset.Length : _old.Time - new TimeSpan(Math.Min(_offset.Length.Ticks, _old.Time.Ticks));
                }
                else if (sender == _new)
                {
                    // A new time equal to the old one counts as negative, with a zero offset.
                    bool positive = _new.Time > _old.Time;
                    if (positive != _positive_offset)
                    {
                        _positive_offset = positive;
                        _sign.BackgroundImage = _positive_offset ? Properties.Resources.add : Properties.Resources.del;
                    }

                    // The offset is kept as a magnitude: old 00:01:00 and new 00:01:30 give +, 30
                    // s; new 00:00:40 gives −, 20 s.
                    _offset.Length = _positive_offset ? _new.Time - _old.Time : _old.Time - _new.Time;
                }
                else if (sender == _sign)
                {
                    _positive_offset = !_positive_offset;
                    _sign.BackgroundImage = _positive_offset ? Properties.Resources.add : Properties.Resources.del;
                    // Flipping the sign keeps the offset and moves the new time to the other side
                    // of the old time.
                    _new.Time = _positive_offset ? _old.Time + _offset.Length : _old.Time - new TimeSpan(Math.Min(_offset.Length.Ticks, _old.Time.Ticks));
                }
                _updating = false;
            }
        }

        private void _apply_Click(object sender, EventArgs e)
        {
            // Example: offset 1 min 2.5 s with negative sign becomes -62500 ms.
            long offset = (long)_offset.Length.TotalMilliseconds;
            if (!_positive_offset)
                offset = -offset;
            foreach (SubtitleElement element in _elements)
                element.Move(offset);
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void _cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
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

        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label Start;
        private TimePicker _new;
        private TimePicker _offset;
        private TimePicker _old;
        private System.Windows.Forms.Button _apply;
        private System.Windows.Forms.Button _cancel;
        private System.Windows.Forms.Button _sign;

        private void InitializeComponent()
        {
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.Start = new System.Windows.Forms.Label();
            this._apply = new System.Windows.Forms.Button();
            this._cancel = new System.Windows.Forms.Button();
            this._sign = new System.Windows.Forms.Button();
            this._new = new Sted.TimePicker();
            this._offset = new Sted.TimePicker();
            this._old = new Sted.TimePicker();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 41);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(29, 13);
            this.label2.TabIndex = 11;
            this.label2.Text = "New";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 68);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 13);
            this.label1.TabIndex = 10;
            this.label1.Text = "Offset";
            // 
            // Start
            // 
            this.Start.AutoSize = true;
            this.Start.Location = new System.Drawing.Point(6, 14);
            this.Start.Name = "Start";
            this.Start.Size = new System.Drawing.Size(23, 13);
            this.Start.TabIndex = 9;
            this.Start.Text = "Old";
            // 
            // _apply
            // 
            this._apply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._apply.Location = new System.Drawing.Point(208, 97);
            this._apply.Name = "_apply";
            this._apply.Size = new System.Drawing.Size(75, 23);
            this._apply.TabIndex = 12;
            this._apply.Text = "Apply";
            this._apply.UseVisualStyleBackColor = true;
            this._apply.Click += new System.EventHandler(this._apply_Click);
            // 
            // _cancel
            // 
            this._cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancel.Location = new System.Drawing.Point(127, 97);
            this._cancel.Name = "_cancel";
            this._cancel.Size = new System.Drawing.Size(75, 23);
            this._cancel.TabIndex = 13;
            this._cancel.Text = "Cancel";
            this._cancel.UseVisualStyleBackColor = true;
            this._cancel.Click += new System.EventHandler(this._cancel_Click);
            // 
            // _sign
            // 
            this._sign.BackgroundImage = global::Sted.Properties.Resources.add;
            this._sign.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this._sign.FlatAppearance.BorderSize = 0;
            this._sign.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._sign.Location = new System.Drawing.Point(50, 66);
            this._sign.Name = "_sign";
            this._sign.Size = new System.Drawing.Size(18, 18);
            this._sign.TabIndex = 14;
            this._sign.UseVisualStyleBackColor = true;
            this._sign.Click += new System.EventHandler(this._ValueChanged);
            // 
            // _new
            // 
            this._new.Hour = 0;
            this._new.HourVisible = true;
            this._new.Length = System.TimeSpan.Parse("00:00:00");
            this._new.Location = new System.Drawing.Point(50, 39);
            this._new.Millisecond = 0;
            this._new.MillisecondVisible = true;
            this._new.Minute = 0;
            this._new.MinuteVisible = true;
            this._new.Name = "_new";
            this._new.Second = 0;
            this._new.SecondVisible = true;
            this._new.Size = new System.Drawing.Size(233, 21);
            this._new.TabIndex = 8;
            this._new.Time = new System.DateTime(0);
            this._new.ValueChanged += new System.EventHandler(this._ValueChanged);
            // 
            // _offset
            // 
            this._offset.Hour = 0;
            this._offset.HourVisible = false;
            this._offset.Length = System.TimeSpan.Parse("00:00:00");
            this._offset.Location = new System.Drawing.Point(50, 66);
            this._offset.Millisecond = 0;
            this._offset.MillisecondVisible = true;
            this._offset.Minute = 0;
            this._offset.MinuteVisible = true;
            this._offset.Name = "_offset";
            this._offset.Second = 0;
            this._offset.SecondVisible = true;
            this._offset.Size = new System.Drawing.Size(233, 21);
            this._offset.TabIndex = 7;
            this._offset.Time = new System.DateTime(0);
            this._offset.ValueChanged += new System.EventHandler(this._ValueChanged);
            // 
            // _old
            // 
            this._old.Enabled = false;
            this._old.Hour = 0;
            this._old.HourVisible = true;
            this._old.Length = System.TimeSpan.Parse("00:00:00");
            this._old.Location = new System.Drawing.Point(50, 12);
            this._old.Millisecond = 0;
            this._old.MillisecondVisible = true;
            this._old.Minute = 0;
            this._old.MinuteVisible = true;
            this._old.Name = "_old";
            this._old.Second = 0;
            this._old.SecondVisible = true;
            this._old.Size = new System.Drawing.Size(233, 21);
            this._old.TabIndex = 6;
            this._old.Time = new System.DateTime(0);
            // 
            // MoveSubtitle
            // 
            this.AcceptButton = this._apply;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._cancel;
            this.ClientSize = new System.Drawing.Size(287, 126);
            this.Controls.Add(this._sign);
            this.Controls.Add(this._cancel);
            this.Controls.Add(this._apply);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.Start);
            this.Controls.Add(this._new);
            this.Controls.Add(this._offset);
            this.Controls.Add(this._old);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "MoveSubtitle";
            this.Text = "Move Subtitle(s)";
            this.Load += new System.EventHandler(this.MoveSubtitle_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
