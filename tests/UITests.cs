/*
 * Drives the subtitle editor's main window through its real controls, finding each by name, and
 * checks the list, the title, the saved file and the player's URL and position. Each test works in
 * a fresh temporary folder made in SetUp and deleted in TearDown. A modal dialog blocks the
 * clicking call until it closes, so Answer queues steps before the click; a WinForms timer ticks
 * inside the dialog's message loop, finds the visible modal form and runs one step per tick.
 * RunMain uses the same timer to read and close the window the program's entry point opens, and
 * the last region checks SrtManager loading on its own.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using NUnit.Framework;

namespace Sted.Tests
{
    [TestFixture]
    public class UITests
    {
        /// <summary>
        /// Two cues out of time order (5 s before 1 s), so tests can see that loading sorts them; a
        /// blank line follows each cue.
        /// </summary>
        private const string SRT = "1\r\n00:00:05,000 --> 00:00:07,250\r\nSecond\r\n\r\n2\r\n00:00:01,000 --> 00:00:03,500\r\nFirst\r\n\r\n";
        private string _dir;
        private UI _ui;
        /// <summary>
        /// Every timer made by Later, kept so TearDown can dispose them and find steps that never
        /// finished.
        /// </summary>
        private List<Timer> _timers = new List<Timer>();

        [SetUp]
        public void SetUp()
        {
            // A random folder name keeps each test's files apart.
            _dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(_dir);
        }

        [TearDown]
        public void TearDown()
        {
            // A timer still enabled means its step never returned true, so a queued dialog never
            // appeared or not all its steps ran; this is read before Dispose and asserted only
            // after cleanup.
            bool unanswered = _timers.Exists(t => t.Enabled);
            _timers.ForEach(t => t.Dispose());
            _timers.Clear();
            if (_ui != null)
                _ui.Dispose();
            _ui = null;
            // Moves the current directory off _dir, which a test may have set, before that folder
            // is deleted.
            Environment.CurrentDirectory = Path.GetTempPath();
            Directory.Delete(_dir, true);
            Assert.IsFalse(unanswered, "an awaited dialog was not shown");
        }

        #region Jobs
        [Test]
        public void StartOpensTheFileNamedRelativeToTheCurrentFolderOrNothing()
        {
            Write("a.srt", SRT);
            Environment.CurrentDirectory = _dir;
            // The result joins title and item count: with a file argument the window names the
            // file and loads two cues; without one it keeps its default title and an empty list.
            Assert.AreEqual("a.srt - Sted|2", RunMain("a.srt"));
            Assert.AreEqual("Subtitles Editor|0", RunMain());
        }

        [Test]
        public void OpenListsSubtitlesSortedAndHandsTheMovieBesideToThePlayer()
        {
            var path = Write("b.srt", SRT);
            var movie = Write("b.mp4", "");
            Show(new UI());
            // Answer comes before the click because the open dialog is modal and PerformClick
            // returns only when it closes.
            Answer(Type(path), Press("Open"));
            Tool("_open").PerformClick();
            Assert.AreEqual("b.srt - Sted", _ui.Text);
            CollectionAssert.AreEqual(new[] { "00:00:01,000 --> 00:00:03,500 First", "00:00:05,000 --> 00:00:07,250 Second" }, Lines());
            Assert.AreEqual(movie, Player.URL);
            var other = Write("n.mov", "");
            Answer(Type(other), Press("Open"));
            Tool("_open").PerformClick();
            // Choosing a movie in the same dialog gives an empty list titled with the .srt name of
            // the same base name, while the movie itself goes to the player.
            Assert.AreEqual("n.srt - Sted|0|" + other, _ui.Text + "|" + List.Items.Count + "|" + Player.URL);
        }

        [Test]
        public void OpenMovieHandsItToThePlayerAndEnablesFromPlayer()
        {
            var movie = Write("a2.avi", "");
            Show(new UI(Write("a.srt", SRT)));
            List.SelectedIndex = 0;
            // With a cue selected but no movie in the player, the from-player buttons stay off.
            Assert.IsFalse(Get<Button>("_start_from_player").Enabled, "a2.avi is not a.srt's movie");
            Answer(Type(movie), Press("Open"));
            Tool("_open_movie").PerformClick();
            Assert.AreEqual(movie, Player.URL);
            Assert.IsTrue(Get<Button>("_start_from_player").Enabled && Get<Button>("_end_from_player").Enabled);
        }

        [Test]
        public void NewEmptiesTheListAndForgetsTheFile()
        {
            var path = Write("a.srt", SRT);
            Show(new UI(path));
            Tool("_new").PerformClick();
            Assert.AreEqual(0, List.Items.Count);
            Assert.AreEqual("Untitled - Sted", _ui.Text);
            // The Save below shows a dialog because New dropped the file name; cancelling it
            // leaves a.srt unchanged.
            Tool("_add").PerformClick();
            Answer(Press("Cancel"));
            Tool("_save").PerformClick();
            Assert.AreEqual(SRT, File.ReadAllText(path));
        }

        [Test]
        public void SaveWritesSortedNumberedSrtAndSaveAsAsksForTheName()
        {
            var path = Write("a.srt", SRT);
            Show(new UI(path));
            // The added cue starts at the player position, 10 s, and the expected text shows it
            // ending 5 s later.
            Player.Ctlcontrols.currentPosition = 10;
            Tool("_add").PerformClick();
            Assert.AreEqual("a.srt - Sted*", _ui.Text);
            // Saving renumbers from 1 in time order, so the cue loaded first as number 1 is
            // written as number 2.
            Tool("_save").PerformClick();
            var expected = "1\r\n00:00:01,000 --> 00:00:03,500\r\nFirst\r\n\r\n2\r\n00:00:05,000 --> 00:00:07,250\r\nSecond\r\n\r\n"
                + "3\r\n00:00:10,000 --> 00:00:15,000\r\nMy hovercraft is full of eels!\r\n\r\n";
            Assert.AreEqual(expected, File.ReadAllText(path));
            Assert.AreEqual("a.srt - Sted", _ui.Text);
            var other = Path.Combine(_dir, "c.srt");
            Answer(Type(other), Press("Save"));
            Tool("_saveas").PerformClick();
            Assert.AreEqual(expected, File.ReadAllText(other));
            Assert.AreEqual("c.srt - Sted", _ui.Text);
        }

        [Test]
        public void UnsavedChangesAskBeforeNewAndClosing()
        {
            var path = Write("a.srt", SRT);
            Show(new UI(path));
            Tool("_add").PerformClick();
            // Cancel on the unsaved-changes prompt stops New, so the three cues and the star stay.
            Answer(Press("Cancel"));
            Tool("_new").PerformClick();
            Assert.AreEqual(3, List.Items.Count);
            Assert.AreEqual("a.srt - Sted*", _ui.Text);
            // Yes saves to a.srt before the list is emptied.
            Answer(Press("Yes"));
            Tool("_new").PerformClick();
            Assert.AreEqual(0, List.Items.Count);
            StringAssert.Contains("eels", File.ReadAllText(path));
            Tool("_add").PerformClick();
            Answer(Press("Cancel"));
            _ui.Close();
            Assert.IsTrue(_ui.Visible);
            // Yes with no file name opens a save dialog; cancelling that too keeps the window
            // open.
            Answer(Press("Yes"), Press("Cancel"));
            _ui.Close();
            Assert.IsTrue(_ui.Visible);
            // No discards the changes and lets the window close.
            Answer(Press("No"));
            _ui.Close();
            Assert.IsFalse(_ui.Visible);
        }

        [Test]
        public void EditingTheSelectedSubtitleKeepsTimesTogether()
        {
            Show(new UI(Write("a.srt", SRT)));
            List.SelectedIndex = 0;
            Assert.AreEqual("a.srt - Sted", _ui.Text);
            Assert.AreEqual(Time(1000), Get<TimePicker>("_start").Time);
            Assert.AreEqual(Time(3500), Get<TimePicker>("_end").Time);
            Assert.AreEqual(TimeSpan.FromMilliseconds(2500), Get<TimePicker>("_length").Length);
            Assert.AreEqual("First", Get<RichTextBox>("_text").Text);
            // A new start moves the whole cue and keeps its 2.5 s length, 6 s to 8.5 s; re-sorting
            // puts it after the 5 s cue and the selection follows to index 1.
            Get<TimePicker>("_start").Time = Time(6000);
            CollectionAssert.AreEqual(new[] { "00:00:05,000 --> 00:00:07,250 Second", "00:00:06,000 --> 00:00:08,500 First" }, Lines());
            Assert.AreEqual(1, List.SelectedIndex);
            // A new end changes only the length: 10 s minus 6 s gives 4 s.
            Get<TimePicker>("_end").Time = Time(10000);
            Assert.AreEqual(TimeSpan.FromSeconds(4), Get<TimePicker>("_length").Length);
            // A new length sets the end: 6 s plus 1 s gives 7 s.
            Get<TimePicker>("_length").Length = TimeSpan.FromSeconds(1);
            Assert.AreEqual(Time(7000), Get<TimePicker>("_end").Time);
            // The edited text must survive moving the selection away and back.
            Get<RichTextBox>("_text").Text = "Changed";
            List.SelectedIndex = 0;
            List.SelectedIndex = 1;
            Assert.AreEqual("Changed", Get<RichTextBox>("_text").Text);
            Assert.AreEqual("00:00:06,000 --> 00:00:07,000 Changed", List.Items[1].ToString());
            Assert.AreEqual("a.srt - Sted*", _ui.Text);
            // An end before the start (5 s against 6 s) shows a zero length, not a negative one.
            Get<TimePicker>("_end").Time = Time(5000);
            Assert.AreEqual(TimeSpan.Zero, Get<TimePicker>("_length").Length);
        }

        [Test]
        public void AddDeleteUpAndDownActWhereTheyCan()
        {
            Show(new UI(Write("a.srt", SRT)));
            // 62.5 s shows as 00:01:02,500; the added cue ends 5 s later and its list entry cuts
            // the text to its first ten characters.
            Player.Ctlcontrols.currentPosition = 62.5;
            List.SelectedIndex = 0;
            Assert.IsTrue(Tool("_down").Enabled && Tool("_delete").Enabled && Tool("_move").Enabled);
            Assert.IsFalse(Tool("_up").Enabled);
            Tool("_add").PerformClick();
            Assert.AreEqual(1, List.SelectedIndex);
            Assert.AreEqual("00:01:02,500 --> 00:01:07,500 My hovercr", List.Items[1].ToString());
            // Up and Down reorder items without changing their times, so the list may leave time
            // order: Up puts the new cue first, Down puts it back second.
            Tool("_up").PerformClick();
            StringAssert.Contains("My hovercr", List.Items[0].ToString());
            List.SelectedIndex = 0;
            Tool("_down").PerformClick();
            // At the last index Down is off; deleting the 5 s cue leaves the other two.
            List.SelectedIndex = 2;
            Assert.IsFalse(Tool("_down").Enabled);
            Tool("_delete").PerformClick();
            CollectionAssert.AreEqual(new[] { "00:00:01,000 --> 00:00:03,500 First", "00:01:02,500 --> 00:01:07,500 My hovercr" }, Lines());
        }

        [Test]
        public void MoveShiftsTimesByTheSignedOffsetAndCancelKeepsThem()
        {
            Show(new UI(Write("a.srt", SRT)));
            // The dialog's new time is the first cue's start plus or minus the offset: 1 s + 0.5 s
            // = 1.5 s, after the sign flip 1 s − 0.5 s = 0.5 s, and 1 s − 1.5 s shows 0.
            Answer(f =>
            {
                Get<TimePicker>(f, "_offset").Length = TimeSpan.FromMilliseconds(500);
                Assert.AreEqual(Time(1500), Get<TimePicker>(f, "_new").Time);
                Press("_sign")(f);
                Assert.AreEqual(Time(500), Get<TimePicker>(f, "_new").Time);
                Get<TimePicker>(f, "_offset").Length = TimeSpan.FromMilliseconds(1500);
                Assert.AreEqual(Time(0), Get<TimePicker>(f, "_new").Time);
                Press("_apply")(f);
            });
            Tool("_move_all").PerformClick();
            // Applying −1.5 s: the first cue's start clamps to 0 and keeps its 2.5 s length,
            // ending at 2.5 s; the second goes from 5 s to 3.5 s and 7.25 s to 5.75 s.
            CollectionAssert.AreEqual(new[] { "00:00:00,000 --> 00:00:02,500 First", "00:00:03,500 --> 00:00:05,750 Second" }, Lines());
            List.SelectedIndex = 1;
            // For the selected cue at 3.5 s, a new time of 9 s gives a 5.5 s offset; flipping the
            // sign gives 3.5 s − 5.5 s, shown as 0, and Cancel leaves the cue as it was.
            Answer(f =>
            {
                Get<TimePicker>(f, "_new").Time = Time(9000);
                Assert.AreEqual(TimeSpan.FromMilliseconds(5500), Get<TimePicker>(f, "_offset").Length);
                Press("_sign")(f);
                Assert.AreEqual(Time(0), Get<TimePicker>(f, "_new").Time);
                Press("Cancel")(f);
            });
            Tool("_move").PerformClick();
            Assert.AreEqual("00:00:03,500 --> 00:00:05,750 Second", List.Items[1].ToString());
        }

        [Test]
        public void MoveAllWithoutSubtitlesClosesByItself()
        {
            Show(new UI());
            // With no cues the move dialog closes itself, so no Answer is queued and the title
            // stays the default.
            Tool("_move_all").PerformClick();
            Assert.AreEqual("Subtitles Editor", _ui.Text);
        }

        [Test]
        public void FromPlayerSetsTimesAndSelectsTheSubtitleAtThePosition()
        {
            Show(new UI(Write("a.srt", SRT)));
            // Giving the player a URL makes the from-player actions available.
            Player.URL = Write("a.avi", "");
            Player.Ctlcontrols.currentPosition = 6;
            // 6 s falls inside the 5 s to 7.25 s cue, which sorts to index 1.
            Tool("_select_from_player").PerformClick();
            Assert.AreEqual(1, List.SelectedIndex);
            Player.Ctlcontrols.currentPosition = 62.5;
            // Start from player moves the cue to 62.5 s and keeps its 2.25 s length, ending at
            // 64.75 s.
            Get<Button>("_start_from_player").PerformClick();
            Assert.AreEqual("00:01:02,500 --> 00:01:04,750 Second", List.Items[1].ToString());
            List.SelectedIndex = 0;
            // End from player changes only the end, so the first cue now runs from 1 s to 62.5 s.
            Get<Button>("_end_from_player").PerformClick();
            Assert.AreEqual("00:00:01,000 --> 00:01:02,500 First", List.Items[0].ToString());
            Answer(Press("No"));
            Tool("_new").PerformClick();
            // After New there is no cue at the position, so nothing is selected.
            Tool("_select_from_player").PerformClick();
            Assert.AreEqual(-1, List.SelectedIndex);
        }

        [Test]
        public void AboutShowsTheDialogAndOkClosesIt()
        {
            Show(new UI());
            string title = null;
            Answer(f =>
            {
                // The title is read inside the step, while the dialog is still open.
                title = f.Text;
                Press("_ok")(f);
            });
            Tool("_about").PerformClick();
            Assert.AreEqual("About Sted", title);
        }
        #endregion

        #region Rules
        [Test]
        public void LoadKeepsTheLastSubtitleWithoutBlankLineAfterIt()
        {
            var manager = new SrtManager();
            // The file ends right after the last cue's text, with no blank line.
            manager.Load(Write("a.srt", "1\r\n00:00:01,000 --> 00:00:03,500\r\nHello\r\n\r\n2\r\n00:00:05,000 --> 00:00:07,250\r\nLast cue"));
            Assert.AreEqual(2, manager.Count);
            Assert.AreEqual("00:00:05,000 --> 00:00:07,250 Last cue", manager[1].ToString());
        }
        #endregion

        #region Helpers
        private string Write(string name, string content)
        {
            var path = Path.Combine(_dir, name);
            File.WriteAllText(path, content);
            return path;
        }

        private static DateTime Time(int milliseconds)
        {
            // Times are on 1 January of year 1, so a value in milliseconds stands for a time of
            // day from midnight.
            return new DateTime(1, 1, 1).AddMilliseconds(milliseconds);
        }

        private void Show(UI ui)
        {
            _ui = ui;
            _ui.Show();
        }

        private string RunMain(params string[] args)
        {
            string seen = null;
            Later(() =>
            {
                // This runs inside the message loop that the entry point starts; closing the form
                // ends that loop so Invoke returns, and returning true stops the timer after one
                // tick.
                var ui = (UI)Application.OpenForms[0];
                seen = ui.Text + "|" + Get<ListBox>(ui, "_elements").Items.Count;
                ui.Close();
                return true;
            });
            typeof(UI).Assembly.EntryPoint.Invoke(null, new object[] { args });
            return seen;
        }

        private static T Get<T>(Control parent, string name) where T : Control
        {
            // Searches nested containers too; indexing [0] throws if no control has the name.
            return (T)parent.Controls.Find(name, true)[0];
        }

        private T Get<T>(string name) where T : Control
        {
            return Get<T>(_ui, name);
        }

        private ToolStripItem Tool(string name)
        {
            // Items[name] gives null when the first strip lacks the item, which falls through to
            // the second strip.
            return Get<ToolStrip>("_main_tools").Items[name] ?? Get<ToolStrip>("_elements_tools").Items[name];
        }

        private ListBox List
        {
            get { return Get<ListBox>("_elements"); }
        }

        private AxWMPLib.AxWindowsMediaPlayer Player
        {
            get { return Get<AxWMPLib.AxWindowsMediaPlayer>("_player"); }
        }

        private string[] Lines()
        {
            var lines = new List<string>();
            foreach (var item in List.Items)
                lines.Add(item.ToString());
            return lines.ToArray();
        }

        private void Later(Func<bool> step)
        {
            // A WinForms timer ticks through whichever message loop is running, a modal dialog's
            // included, so it can act while the test's click is still blocked.
            var timer = new Timer { Interval = 100 };
            _timers.Add(timer);
            timer.Tick += delegate
            {
                if (step())
                    timer.Stop();
            };
            timer.Start();
        }

        /// <summary>Answers the dialogs shown next, one step for each tick of a timer.</summary>
        private void Answer(params Action<Form>[] steps)
        {
            var queue = new Queue<Action<Form>>(steps);
            Later(() =>
            {
                Form modal = null;
                foreach (Form form in Application.OpenForms)
                    if (form.Modal && form.Visible)
                        modal = form;
                // Returning false keeps the timer running until a dialog appears.
                if (modal == null)
                    return false;
                queue.Dequeue()(modal);
                // One step per tick, so when a step closes one dialog a later tick can find the
                // next.
                return queue.Count == 0;
            });
        }

        private static Action<Form> Type(string path)
        {
            // The path goes into the first editable drop-down combo box found in the dialog.
            return f => Find<ComboBox>(f, c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
        }

        private static Action<Form> Press(string nameOrText)
        {
            // Matching either name or caption lets steps press named buttons like _apply or
            // captioned ones like Yes.
            return f => Find<Button>(f, b => b.Name == nameOrText || b.Text == nameOrText).PerformClick();
        }

        private static T Find<T>(Control parent, Predicate<T> match) where T : Control
        {
            // Depth-first in control order: the first match is returned, or null when there is
            // none.
            foreach (Control child in parent.Controls)
            {
                var found = child as T;
                if (found == null || !match(found))
                    found = Find(child, match);
                if (found != null)
                    return found;
            }
            return null;
        }
        #endregion
    }
}
