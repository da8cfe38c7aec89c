/*
 * User control that edits a time of day or a duration with four spinners: hours, minutes, seconds
 * and milliseconds. Time and Length are two views over the same four spinner values, and setting
 * either one writes each spinner in turn. Any spinner change or visibility change raises the
 * control's ValueChanged, so one assignment to Time or Length can raise it several times. Hiding a
 * spinner hides its label but keeps its value in Time and Length.
 */
using System;

namespace Sted
{
    public class TimePicker : System.Windows.Forms.UserControl
    {
        #region Events
        private EventHandler _valueChanged;
        public event EventHandler ValueChanged
        {
            add { _valueChanged += value; }
            remove { _valueChanged -= value; }
        }
        /// <summary>
        /// Raised with null event data; handlers tell pickers apart by the sender.
        /// </summary>
        protected void onValueChanged()
        {
            if (_valueChanged != null)
                _valueChanged(this, null);
        }
        #endregion

        #region Constructor
        public TimePicker()
        {
            InitializeComponent();
        }
        #endregion

        #region Handler
        private void _ValueChanged(object sender, EventArgs e)
        {
            onValueChanged();
        }
        #endregion

        #region UpDown
        public bool HourVisible
        {
            get { return _hour.Visible; }
            set
            {
                _hour.Visible = value;
                _hour_label.Visible = value;
                // Visibility changes notify listeners even though no value changed.
                onValueChanged();
            }
        }

        public bool MinuteVisible
        {
            get { return _minute.Visible; }
            set
            {
                _minute.Visible = value;
                _minute_label.Visible = value;
                onValueChanged();
            }
        }

        public bool SecondVisible
        {
            get { return _second.Visible; }
            set
            {
                _second.Visible = value;
                _second_label.Visible = value;
                onValueChanged();
            }
        }

        public bool MillisecondVisible
        {
            get { return _millisecond.Visible; }
            set
            {
                _millisecond.Visible = value;
                _millisecond_label.Visible = value;
                onValueChanged();
            }
        }

        public int Hour
        {
            get { return (int)_hour.Value; }
            // Writing a value outside the spinner's range throws instead of clamping.
            set { _hour.Value = value; }
        }

        public int Minute
        {
            get { return (int)_minute.Value; }
            set { _minute.Value = value; }
        }

        public int Second
        {
            get { return (int)_second.Value; }
            set { _second.Value = value; }
        }

        public int Millisecond
        {
            get { return (int)_millisecond.Value; }
            set { _millisecond.Value = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public DateTime Time
        {
            // Built on 1 January of year 1, the same base date the SubRip reader uses, so results
            // compare directly with element times.
            get { return new DateTime(1, 1, 1, Hour, Minute, Second, Millisecond); }
            set
            {
                this.Hour = value.Hour;
                this.Minute = value.Minute;
                this.Second = value.Second;
                this.Millisecond = value.Millisecond;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public TimeSpan Length
        {
            // Read as a duration from the four spinners: 1 h, 2 min, 3 s, 4 ms gives 01:02:03.004.
            get { return new TimeSpan(0, Hour, Minute, Second, Millisecond); }
            set
            {
                // Negative durations become zero, and only the hour part within a day is kept, so
                // 1 day 2 h shows as 2 h.
                if (value < TimeSpan.Zero) value = TimeSpan.Zero;
                this.Hour = value.Hours;
                this.Minute = value.Minutes;
                this.Second = value.Seconds;
                this.Millisecond = value.Milliseconds;
            }
        }
        #endregion

        #region InitializeComponent
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.NumericUpDown _hour;
        private System.Windows.Forms.NumericUpDown _minute;
        private System.Windows.Forms.NumericUpDown _second;
        private System.Windows.Forms.NumericUpDown _millisecond;
        private System.Windows.Forms.Label _hour_label;
        private System.Windows.Forms.Label _minute_label;
        private System.Windows.Forms.Label _second_label;
        private System.Windows.Forms.Label _millisecond_label;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._hour = new System.Windows.Forms.NumericUpDown();
            this._minute = new System.Windows.Forms.NumericUpDown();
            this._second = new System.Windows.Forms.NumericUpDown();
            this._millisecond = new System.Windows.Forms.NumericUpDown();
            this._hour_label = new System.Windows.Forms.Label();
            this._minute_label = new System.Windows.Forms.Label();
            this._second_label = new System.Windows.Forms.Label();
            this._millisecond_label = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this._hour)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._minute)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._second)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._millisecond)).BeginInit();
            this.SuspendLayout();
            // 
            // _hour
            // 
            this._hour.Location = new System.Drawing.Point(0, 0);
            this._hour.Maximum = new decimal(new int[] {
            24,
            0,
            0,
            0});
            this._hour.Name = "_hour";
            this._hour.Size = new System.Drawing.Size(35, 20);
            this._hour.TabIndex = 0;
            this._hour.ValueChanged += new System.EventHandler(_ValueChanged);
            // 
            // _minute
            // 
            this._minute.Location = new System.Drawing.Point(54, 0);
            this._minute.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this._minute.Name = "_minute";
            this._minute.Size = new System.Drawing.Size(35, 20);
            this._minute.TabIndex = 1;
            this._minute.ValueChanged += new System.EventHandler(_ValueChanged);
            // 
            // _second
            // 
            this._second.Location = new System.Drawing.Point(118, 0);
            this._second.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this._second.Name = "_second";
            this._second.Size = new System.Drawing.Size(35, 20);
            this._second.TabIndex = 2;
            this._second.ValueChanged += new System.EventHandler(_ValueChanged);
            // 
            // _millisecond
            // 
            this._millisecond.Location = new System.Drawing.Point(171, 0);
            this._millisecond.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this._millisecond.Name = "_millisecond";
            this._millisecond.Size = new System.Drawing.Size(40, 20);
            this._millisecond.TabIndex = 3;
            this._millisecond.ValueChanged += new System.EventHandler(_ValueChanged);
            // 
            // _hour_label
            // 
            this._hour_label.AutoSize = true;
            this._hour_label.Location = new System.Drawing.Point(35, 2);
            this._hour_label.Name = "_hour_label";
            this._hour_label.Size = new System.Drawing.Size(13, 13);
            this._hour_label.TabIndex = 4;
            this._hour_label.Text = "h";
            // 
            // _minute_label
            // 
            this._minute_label.AutoSize = true;
            this._minute_label.Location = new System.Drawing.Point(89, 2);
            this._minute_label.Name = "_minute_label";
            this._minute_label.Size = new System.Drawing.Size(23, 13);
            this._minute_label.TabIndex = 5;
            this._minute_label.Text = "min";
            // 
            // _second_label
            // 
            this._second_label.AutoSize = true;
            this._second_label.Location = new System.Drawing.Point(153, 4);
            this._second_label.Name = "_second_label";
            this._second_label.Size = new System.Drawing.Size(12, 13);
            this._second_label.TabIndex = 6;
            this._second_label.Text = "s";
            // 
            // _millisecond_label
            // 
            this._millisecond_label.AutoSize = true;
            this._millisecond_label.Location = new System.Drawing.Point(211, 2);
            this._millisecond_label.Name = "_millisecond_label";
            this._millisecond_label.Size = new System.Drawing.Size(20, 13);
            this._millisecond_label.TabIndex = 7;
            this._millisecond_label.Text = "ms";
            // 
            // TimePicker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._millisecond_label);
            this.Controls.Add(this._second_label);
            this.Controls.Add(this._minute_label);
            this.Controls.Add(this._hour_label);
            this.Controls.Add(this._millisecond);
            this.Controls.Add(this._second);
            this.Controls.Add(this._minute);
            this.Controls.Add(this._hour);
            this.Name = "TimePicker";
            this.Size = new System.Drawing.Size(233, 21);
            ((System.ComponentModel.ISupportInitialize)(this._hour)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._minute)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._second)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._millisecond)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
