/*
 * Holds one subtitle: a start, an end and its text. Start and Move keep the duration fixed by
 * moving the end along with the start, while End and Length change only the end. Comparison uses
 * the start alone, which is the order the manager's Sort uses.
 */
using System;

namespace Sted
{
    public class SubtitleElement : IComparable<SubtitleElement>
    {
        #region Fields
        private DateTime _start;
        private DateTime _end;
        private string _text;
        #endregion

        #region Constructor
        public SubtitleElement(DateTime start, DateTime end, string text)
        {
            _start = start;
            _end = end;
            _text = text;
        }
        #endregion

        #region Properties
        public DateTime Start
        {
            get { return _start; }
            set
            {
                // Captured before the change so the end moves with the start: start 10 s, end 12
                // s, new start 20 s gives end 22 s.
                TimeSpan length = this.Length;
                _start = value;
                this.Length = length;
            }
        }

        public TimeSpan Length
        {
            get { return (_end - _start); }
            set { _end = _start + value; }
        }

        public DateTime End
        {
            get { return _end; }
            set { _end = value; }
        }

        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }
        #endregion

        #region Methods
        public void Move(long milliseconds)
        {
            TimeSpan length = this.Length;
            // Backward moves are capped at the current ticks, so the start never goes before zero;
            // for start 3 s and -5000 ms the start becomes 0 and the end shifts by the same 3 s.
            _start = milliseconds > 0 ? _start.Add(new TimeSpan(milliseconds * TimeSpan.TicksPerMillisecond)) : _start.Subtract(new TimeSpan(Math.Min(-milliseconds * TimeSpan.TicksPerMillisecond, _start.Ticks)));
            this.Length = length;
        }

        public override string ToString()
        {
            // At most the first ten characters of the text are shown.
            string smalltext = Text.Substring(0, Math.Min (10, Text.Length));
            return String.Format(Properties.Resources.SubtitleElementFormat, Start, End, smalltext);
        }

        public int CompareTo(SubtitleElement other)
        {
            // Elements with equal starts compare equal, so their relative order after Sort is not
            // fixed.
            return _start.CompareTo(other._start);
        }
        #endregion
    }
}
