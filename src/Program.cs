/*
 * A WinForms subtitle editor starts from Main, optionally with a file path, and shows a UI form
 * that holds one subtitle manager. The list box mirrors the manager's elements in the same order,
 * so each list edit is done on the manager first and then copied to the list. Selecting a list
 * item loads it through _Current into the time pickers and text box. The _updating flag stops the
 * ValueChanged and TextChanged handlers from writing those loaded values back. _Dirty tracks
 * unsaved edits and drives the window title, and askSave checks it before the document is replaced
 * or the form is closed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Sted {
	static class Program {
		[STAThread]
		static void Main(string[] args) {
			Application.EnableVisualStyles();
			// A command-line path is made absolute before loading; with no argument an empty,
			// untitled editor opens.
			Application.Run(args.Length > 0 ? new UI(System.IO.Path.GetFullPath(args[0])) : new UI());
		}
	}

	public class UI : Form {
		public UI() {
			InitializeComponent();
			_dirty = false;
			_subtitle_path = null;
			_movie_path = null;
			_manager = new SrtManager();
			_Current = null;
			_updating = false;
			// Running the selection handler with nothing selected hides the editor controls and
			// disables the list buttons from the start.
			_elements_SelectedIndexChanged(this,null);
		}

		public UI(string filename):
			this(){
			// The file need not exist, since loadSubtitles reads it only when present, but the
			// path still becomes the save target.
			loadSubtitles(filename);
		}
		
		#region Events
		
		private void _new_Click(object sender, EventArgs e) {
			if (askSave()) {
				_manager = new SrtManager();
				// _Path is cleared before _Dirty is set so that the title falls back to the
				// unknown-file name.
				_Path = null;
				resetElements();
				_Dirty = false;
			}
		}

		private void _open_Click(object sender, EventArgs e) {
			if (askSave()) {
				var open = new OpenFileDialog();
				open.CheckFileExists = true;
				open.DefaultExt = "srt";
				open.Filter = "Subtitle files (*.srt)|*.srt|Video Files|*.avi;*.mp4;*.mov";
				open.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				open.RestoreDirectory = true;
				open.SupportMultiDottedExtensions = true;
				if (_Path != null) {
					open.FileName = _Path;
				}
				open.Title = "Open Subtitles";
				if (open.ShowDialog() == DialogResult.OK) {
					// Picking a video here also works, because _Path swaps the extension for .srt
					// and loads the same-named video into the player.
					loadSubtitles(open.FileName);
				}
			}
		}

		private void _open_movie_Click(object sender, EventArgs e) {
			var open = new OpenFileDialog();
			open.CheckFileExists = true;
			open.Filter = "Video Files|*.avi;*.mp4;*.mov";
			open.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			open.RestoreDirectory = true;
			open.SupportMultiDottedExtensions = true;
			if (_Path != null) {
				open.FileName = _Path;
			}
			open.Title = "Open Movie";
			if (open.ShowDialog() == DialogResult.OK) {
				_player.URL = open.FileName;
				// Re-running the selection handler enables the From Player buttons now that the
				// player has a URL.
				_elements_SelectedIndexChanged(this,null);
			}
		}

		private void _saveas_Click(object sender, EventArgs e) {
			var save_dialog = new SaveFileDialog();
			save_dialog.CheckPathExists = true;
			save_dialog.DefaultExt = "srt";
			save_dialog.Filter = "Subtitle files (*.srt)|*.srt";
			save_dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			save_dialog.RestoreDirectory = true;
			save_dialog.SupportMultiDottedExtensions = true;
			if (_Path != null) {
				save_dialog.FileName = _Path;
			}
			save_dialog.Title = "Save Subtitles";
			if (save_dialog.ShowDialog() == DialogResult.OK) {
				// Setting _Path can also load a same-named video that sits beside the chosen file.
				_Path = save_dialog.FileName;
				save();
			}
		}

		private void _save_Click(object sender, EventArgs e) {
			if (_Path == null) {
				// With no path yet, saving goes through Save As; if that dialog is cancelled,
				// _dirty stays true and askSave reads that as a failed save.
				_saveas.PerformClick();
				return;
			}
			save();
		}

		private void _move_all_Click(object sender, EventArgs e) {
			var move = new MoveSubtitle(_manager.Elements);
			if (move.ShowDialog() != DialogResult.Cancel) {
				_Dirty = true;
				resetElements();
			}
		}

		private void _about_Click(object sender, EventArgs e) {
			var about = new About();
			about.ShowDialog();
		}

		private void UI_FormClosing(object sender, FormClosingEventArgs e) {
			// Closing is cancelled when the user picks Cancel or when a requested save leaves the
			// changes unsaved.
			e.Cancel = !askSave();
		}

		private void _elements_SelectedIndexChanged(object sender, EventArgs e) {
			bool has_value = (_elements.SelectedIndices.Count > 0 && _elements.SelectedIndex >= 0);
			// The index is also checked against the manager's count, because the list and the
			// manager are meant to hold the same elements in the same order.
			_Current = (has_value && _elements.SelectedIndex < _manager.Count) ? _manager[_elements.SelectedIndex]:null;
			_delete.Enabled = has_value;
			_up.Enabled = (has_value && _elements.SelectedIndex > 0);
			_down.Enabled = (has_value && _elements.SelectedIndex < (_elements.Items.Count - 1));
			_move.Enabled = has_value;
			// The take-time-from-player buttons depend only on a movie URL being set, not on the
			// selection.
			_start_from_player.Enabled = !string.IsNullOrEmpty(_player.URL);
			_end_from_player.Enabled = _start_from_player.Enabled;
		}
		
		private void _delete_Click(object sender, EventArgs e) {
			// A null return from Delete is treated as nothing removed, so the list is left as it
			// is.
			if (_manager.Delete(_elements.SelectedIndex) != null) {
				_elements.Items.RemoveAt(_elements.SelectedIndex);
				_Dirty = true;
			}
		}

		private void _add_Click(object sender, EventArgs e) {
			var player_time = getPlayerTime();
			// The new element starts at the player position and lasts DEFAULT_LENGTH, so a player
			// at 00:01:10.250 gives 00:01:10.250 to 00:01:15.250. With no selection (-1) and an
			// empty list, -1 equals Count - 1 and the item is appended.
			var new_elem = _manager.Add(_elements.SelectedIndex,new SubtitleElement(player_time,player_time + DEFAULT_LENGTH,"My hovercraft is full of eels!"));
			if (new_elem != null) {
				if (_elements.SelectedIndex == _elements.Items.Count - 1) {
					_elements.Items.Add(new_elem);
				}
				else {
					_elements.Items.Insert(_elements.SelectedIndex + 1,new_elem);
				}
				// Moving the selection onto the new item loads it into the editor, and SelectAll
				// lets typing replace the placeholder text.
				_elements.SelectedIndex = _elements.SelectedIndex + 1;
				_text.SelectAll();
				_Dirty = true;
			}
		}

		private void _up_Click(object sender, EventArgs e) {
			var index = _elements.SelectedIndex;
			// The list item is removed and reinserted one slot higher only when the manager
			// reports the move, which keeps both orders equal.
			if (_manager.Up(index)) {
				var elem = _elements.Items[index];
				_elements.Items.RemoveAt(index);
				_elements.Items.Insert(index - 1,elem);
				_Dirty = true;
			}
		}

		private void _down_Click(object sender, EventArgs e) {
			var index = _elements.SelectedIndex;
			if (_manager.Down(index)) {
				var elem = _elements.Items[index];
				_elements.Items.RemoveAt(index);
				// After RemoveAt the list is one shorter. With 3 items and index 1, the count
				// becomes 2, so 2 < 2 fails and the item is appended last.
				if (index + 1 < _elements.Items.Count) {
					_elements.Items.Insert(index + 1,elem);
				}
				else {
					_elements.Items.Add(elem);
				}
				_Dirty = true;
			}
		}

		private void _move_Click(object sender, EventArgs e) {
			// Only the selected element goes to the dialog, and the list is then re-sorted because
			// its times may have changed.
			var list = new List<SubtitleElement> { _manager[_elements.SelectedIndex] };
			var move = new MoveSubtitle(list);
			if (move.ShowDialog() != DialogResult.Cancel) {
				replaceElements(_elements.SelectedIndex);
				_Dirty = true;
			}
		}

		private void _select_from_player_Click(object sender, EventArgs e) {
			var player_time = getPlayerTime();
			var i = 0;
			// The loop stops at the first element starting at or after the player time and then
			// steps back one. With starts 0s, 5s and 10s and the player at 7s, it stops at 2 and
			// selects 1; past every start, it selects the last element.
			for (; i < _manager.Count; i++) {
				if (_manager[i].Start >= player_time) { break; }
			}
			if (i != 0) { --i; }
			if (_manager.Count > 0) { _elements.SelectedIndex = i; }
		}

		private void time_ValueChanged(object sender, EventArgs e) {
			// Setting another picker below fires ValueChanged again, and _updating stops that
			// nested call from running.
			if (!_updating) {
				if (_current != null) {
					_updating = true;
					if (sender == _start) {
						// End is read back from the element after Start changes, then the manager
						// is sorted and the list rebuilt with the same element reselected.
						_current.Start = _start.Time;
						_end.Time = _current.End;
						replaceElements(_elements.SelectedIndex);
					}
					else if (sender == _length) {
						// A length change refreshes End, and an end change refreshes Length;
						// neither one re-sorts.
						_current.Length = _length.Length;
						_end.Time = _current.End;
					}
					else if (sender == _end) {
						_current.End = _end.Time;
						_length.Length = _current.Length;
					}
					_Dirty = true;
					_updating = false;
				}
			}
		}

		private void from_player_Click(object sender, EventArgs e) {
			if (!string.IsNullOrEmpty(_player.URL)) {
				if (sender == _start_from_player) {
					// Setting the picker fires time_ValueChanged, which writes the time into the
					// current element.
					_start.Time = getPlayerTime();
				}
				else if (sender == _end_from_player) {
					_end.Time = getPlayerTime();
				}
			}
		}

		private void _text_TextChanged(object sender, EventArgs e) {
			if (_current != null && !_updating) {
				// _updating is checked so that loading an element into the editor does not count
				// as an edit.
				_current.Text = _text.Text;
				_Dirty = true;
			}
		}
		#endregion

		#region Properties and Methods
		/// <summary>
		/// The setter fills the pickers and text with _updating set, so their change events neither
		/// write back nor mark the file dirty. A null value hides every control in the editor box.
		/// </summary>
		private SubtitleElement _Current {
			get { return _current; }
			set {
				_current = value;
				if (value == null) {
					_element_editor.Text = string.Empty;
				}
				else {
					_element_editor.Text = value.ToString();
					_updating = true;
					_start.Time = value.Start;
					_length.Length = value.Length;
					_end.Time = value.End;
					_text.Text = value.Text;
					_updating = false;
				}
				foreach (Control o in _element_editor.Controls) {
					o.Visible = value != null;
				}
			}
		}
		
		private bool _Dirty {
			get { return _dirty; }
			set {
				// Each change redraws the title, which gets a trailing "*" while dirty.
				_dirty = value;
				setTitle();
			}
		}

		private string _Path {
			get { return _subtitle_path; }
			set {
				// For C:\subs\film.avi the subtitle path becomes C:\subs\film.srt, and the first
				// film.* file ending .avi, .mp4 or .mov, in any case, becomes the movie. If none
				// is found, the player URL is left unchanged.
				if (value != null) {
					var name = System.IO.Path.GetFileNameWithoutExtension(value);
					var dir = System.IO.Path.GetDirectoryName(value);
					_subtitle_path = System.IO.Path.Combine(dir,name + ".srt");
					var exists = false;
					foreach (var file in System.IO.Directory.GetFiles(dir,name + ".*")) {
						switch (System.IO.Path.GetExtension(file).ToLower()) {
						case ".avi":
						case ".mp4":
						case ".mov":
							_movie_path = System.IO.Path.Combine(dir,file);
							exists = true;
							break;
						}
						if (exists) { break; }
					}
					if (exists) {
						_player.URL = _movie_path;
					}
				}
				else {
					_subtitle_path = null;
				}
				setTitle();
			}
		}

		private void loadSubtitles(string path) {
			_Path = path;
			_manager = new SrtManager();
			// A missing file gives an empty manager but keeps the path for saving.
			if (System.IO.File.Exists(_Path)) { _manager.Load(_Path); }
			resetElements();
			_Dirty = false;
		}

		private void setTitle() {
			var title = string.Format(Properties.Resources.TitleFormat,_Path!=null ? System.IO.Path.GetFileName(_Path) : Properties.Resources.UnknownFile);
			if (_Dirty) { title += "*"; }
			Text = title;
		}

		private void save() {
			// _Dirty is cleared only after Save returns, so a save that throws leaves the edits
			// marked unsaved.
			_manager.Save(_Path);
			_Dirty = false;
		}

		private bool askSave() {
			if (_dirty) {
				var result = MessageBox.Show("The modifications on the current subtitles file will be lost if you don't save it now.\nDo you want to save it?","Unsaved Subtitles",MessageBoxButtons.YesNoCancel);
				switch (result) {
				case DialogResult.Yes:
					_save_Click(this,null);
					// Yes counts as success only if the save really cleared _dirty.
					return !_dirty;
				case DialogResult.No:
					return true;
				case DialogResult.Cancel:
					return false;
				default:
					return false;
				}
			}
			return true;
		}

		private void resetElements() {
			// The list is always cleared first, so a null or empty manager leaves it empty.
			_elements.Items.Clear();
			if (_manager != null) {
				var elems = _manager.Elements;
				if (elems != null && elems.Count > 0) {
					foreach (var o in elems) {
						_elements.Items.Add(o);
					}
				}
			}
		}

		private void replaceElements(int index) {
			// The element is taken before Sort so it can be reselected by reference once the order
			// changes, which also reloads the editor.
			var element = _manager[index];
			_manager.Sort();
			resetElements();
			_elements.SelectedItem = element;
		}

		private DateTime getPlayerTime() {
			// currentPosition is in seconds and is split into parts: 3725.5 gives 1 hour, 125.5
			// left, 2 minutes, 5.5 left, 5 seconds and 500 ms. The date is fixed at 1/1/1, so only
			// the time of day is used.
			var position = _player.Ctlcontrols.currentPosition;
			var hour = (int)(position/3600);
			position -= hour * 3600;
			var minute = (int)(position/60);
			position -= minute * 60;
			var second = (int)position;
			position -= second;
			var millisecond = (int)(position*1000);
			return new DateTime(1,1,1,hour,minute,second,millisecond);
		}
		#endregion

		#region Code generated by designer
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the toolbars, the player, the list and the editor controls, and wires each
		/// button, list and picker event to the handlers above.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UI));
			this._main_tools = new System.Windows.Forms.ToolStrip();
			this._new = new System.Windows.Forms.ToolStripButton();
			this._open = new System.Windows.Forms.ToolStripButton();
			this._open_movie = new System.Windows.Forms.ToolStripButton();
			this._saveas = new System.Windows.Forms.ToolStripButton();
			this._save = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this._move_all = new System.Windows.Forms.ToolStripButton();
			this._split = new System.Windows.Forms.SplitContainer();
			this._player = new AxWMPLib.AxWindowsMediaPlayer();
			this._elements_split = new System.Windows.Forms.SplitContainer();
			this._elements = new System.Windows.Forms.ListBox();
			this._elements_tools = new System.Windows.Forms.ToolStrip();
			this._delete = new System.Windows.Forms.ToolStripButton();
			this._add = new System.Windows.Forms.ToolStripButton();
			this._up = new System.Windows.Forms.ToolStripButton();
			this._down = new System.Windows.Forms.ToolStripButton();
			this._move = new System.Windows.Forms.ToolStripButton();
			this._element_editor = new System.Windows.Forms.GroupBox();
			this._end_from_player = new System.Windows.Forms.Button();
			this._start_from_player = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.Start = new System.Windows.Forms.Label();
			this._select_from_player = new System.Windows.Forms.ToolStripButton();
			this._text = new System.Windows.Forms.RichTextBox();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this._about = new System.Windows.Forms.ToolStripButton();
			this._end = new Sted.TimePicker();
			this._length = new Sted.TimePicker();
			this._start = new Sted.TimePicker();
			this._main_tools.SuspendLayout();
			this._split.Panel1.SuspendLayout();
			this._split.Panel2.SuspendLayout();
			this._split.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._player)).BeginInit();
			this._elements_split.Panel1.SuspendLayout();
			this._elements_split.Panel2.SuspendLayout();
			this._elements_split.SuspendLayout();
			this._elements_tools.SuspendLayout();
			this._element_editor.SuspendLayout();
			this.SuspendLayout();
			// 
			// _main_tools
			// 
			this._main_tools.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this._main_tools.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._new,
            this._open,
            this._open_movie,
            this._saveas,
            this._save,
            this.toolStripSeparator1,
            this._move_all,
            this.toolStripSeparator2,
            this._about});
			this._main_tools.Location = new System.Drawing.Point(0, 0);
			this._main_tools.Name = "_main_tools";
			this._main_tools.Size = new System.Drawing.Size(655, 25);
			this._main_tools.TabIndex = 0;
			this._main_tools.Text = "toolStrip1";
			// 
			// _new
			// 
			this._new.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._new.Image = ((System.Drawing.Image)(resources.GetObject("_new.Image")));
			this._new.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._new.Name = "_new";
			this._new.Size = new System.Drawing.Size(23, 22);
			this._new.Text = "toolStripButton1";
			this._new.ToolTipText = "New Subtitles";
			this._new.Click += new System.EventHandler(this._new_Click);
			// 
			// _open
			// 
			this._open.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._open.Image = ((System.Drawing.Image)(resources.GetObject("_open.Image")));
			this._open.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._open.Name = "_open";
			this._open.Size = new System.Drawing.Size(23, 22);
			this._open.Text = "toolStripButton2";
			this._open.ToolTipText = "Open Subtitles";
			this._open.Click += new System.EventHandler(this._open_Click);
			// 
			// _open_movie
			// 
			this._open_movie.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._open_movie.Image = ((System.Drawing.Image)(resources.GetObject("_open_movie.Image")));
			this._open_movie.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._open_movie.Name = "_open_movie";
			this._open_movie.Size = new System.Drawing.Size(23, 22);
			this._open_movie.Text = "toolStripButton1";
			this._open_movie.ToolTipText = "Open Movie";
			this._open_movie.Click += new System.EventHandler(this._open_movie_Click);
			// 
			// _saveas
			// 
			this._saveas.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._saveas.Image = ((System.Drawing.Image)(resources.GetObject("_saveas.Image")));
			this._saveas.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._saveas.Name = "_saveas";
			this._saveas.Size = new System.Drawing.Size(23, 22);
			this._saveas.Text = "toolStripButton1";
			this._saveas.ToolTipText = "Save Subtitles As";
			this._saveas.Click += new System.EventHandler(this._saveas_Click);
			// 
			// _save
			// 
			this._save.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._save.Image = ((System.Drawing.Image)(resources.GetObject("_save.Image")));
			this._save.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._save.Name = "_save";
			this._save.Size = new System.Drawing.Size(23, 22);
			this._save.Text = "toolStripButton1";
			this._save.ToolTipText = "Save Subtitles";
			this._save.Click += new System.EventHandler(this._save_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// _move_all
			// 
			this._move_all.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._move_all.Image = ((System.Drawing.Image)(resources.GetObject("_move_all.Image")));
			this._move_all.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._move_all.Name = "_move_all";
			this._move_all.Size = new System.Drawing.Size(23, 22);
			this._move_all.Text = "toolStripButton1";
			this._move_all.ToolTipText = "Move Subtitles Time";
			this._move_all.Click += new System.EventHandler(this._move_all_Click);
			// 
			// _split
			// 
			this._split.Dock = System.Windows.Forms.DockStyle.Fill;
			this._split.Location = new System.Drawing.Point(0, 25);
			this._split.Name = "_split";
			this._split.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// _split.Panel1
			// 
			this._split.Panel1.Controls.Add(this._player);
			// 
			// _split.Panel2
			// 
			this._split.Panel2.Controls.Add(this._elements_split);
			this._split.Size = new System.Drawing.Size(655, 430);
			this._split.SplitterDistance = 252;
			this._split.TabIndex = 1;
			// 
			// _player
			// 
			this._player.Dock = System.Windows.Forms.DockStyle.Fill;
			this._player.Enabled = true;
			this._player.Location = new System.Drawing.Point(0, 0);
			this._player.Name = "_player";
			this._player.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("_player.OcxState")));
			this._player.Size = new System.Drawing.Size(655, 252);
			this._player.TabIndex = 0;
			// 
			// _elements_split
			// 
			this._elements_split.Dock = System.Windows.Forms.DockStyle.Fill;
			this._elements_split.Location = new System.Drawing.Point(0, 0);
			this._elements_split.Name = "_elements_split";
			// 
			// _elements_split.Panel1
			// 
			this._elements_split.Panel1.Controls.Add(this._elements);
			this._elements_split.Panel1.Controls.Add(this._elements_tools);
			// 
			// _elements_split.Panel2
			// 
			this._elements_split.Panel2.Controls.Add(this._element_editor);
			this._elements_split.Size = new System.Drawing.Size(655, 174);
			this._elements_split.SplitterDistance = 218;
			this._elements_split.TabIndex = 0;
			// 
			// _elements
			// 
			this._elements.Dock = System.Windows.Forms.DockStyle.Fill;
			this._elements.FormattingEnabled = true;
			this._elements.Location = new System.Drawing.Point(0, 25);
			this._elements.Name = "_elements";
			this._elements.Size = new System.Drawing.Size(218, 147);
			this._elements.TabIndex = 1;
			this._elements.SelectedIndexChanged += new System.EventHandler(this._elements_SelectedIndexChanged);
			// 
			// _elements_tools
			// 
			this._elements_tools.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this._elements_tools.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._delete,
            this._add,
            this._up,
            this._down,
            this._move,
            this._select_from_player});
			this._elements_tools.Location = new System.Drawing.Point(0, 0);
			this._elements_tools.Name = "_elements_tools";
			this._elements_tools.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this._elements_tools.Size = new System.Drawing.Size(218, 25);
			this._elements_tools.TabIndex = 0;
			this._elements_tools.Text = "toolStrip2";
			// 
			// _delete
			// 
			this._delete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._delete.Image = ((System.Drawing.Image)(resources.GetObject("_delete.Image")));
			this._delete.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._delete.Name = "_delete";
			this._delete.Size = new System.Drawing.Size(23, 22);
			this._delete.Text = "toolStripButton1";
			this._delete.ToolTipText = "Delete Subtitle Element(s)";
			this._delete.Click += new System.EventHandler(this._delete_Click);
			// 
			// _add
			// 
			this._add.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._add.Image = ((System.Drawing.Image)(resources.GetObject("_add.Image")));
			this._add.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._add.Name = "_add";
			this._add.Size = new System.Drawing.Size(23, 22);
			this._add.Text = "toolStripButton2";
			this._add.ToolTipText = "Add Subtitle Element";
			this._add.Click += new System.EventHandler(this._add_Click);
			// 
			// _up
			// 
			this._up.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._up.Image = ((System.Drawing.Image)(resources.GetObject("_up.Image")));
			this._up.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._up.Name = "_up";
			this._up.Size = new System.Drawing.Size(23, 22);
			this._up.Text = "toolStripButton3";
			this._up.ToolTipText = "Move Subtitle Element Up";
			this._up.Click += new System.EventHandler(this._up_Click);
			// 
			// _down
			// 
			this._down.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._down.Image = ((System.Drawing.Image)(resources.GetObject("_down.Image")));
			this._down.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._down.Name = "_down";
			this._down.Size = new System.Drawing.Size(23, 22);
			this._down.Text = "toolStripButton1";
			this._down.ToolTipText = "Move Subtitle Element Down";
			this._down.Click += new System.EventHandler(this._down_Click);
			// 
			// _move
			// 
			this._move.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._move.Image = ((System.Drawing.Image)(resources.GetObject("_move.Image")));
			this._move.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._move.Name = "_move";
			this._move.Size = new System.Drawing.Size(23, 22);
			this._move.Text = "toolStripButton1";
			this._move.ToolTipText = "Move Subtitle Element(s) Time";
			this._move.Click += new System.EventHandler(this._move_Click);
			// 
			// _element_editor
			// 
			this._element_editor.Controls.Add(this._text);
			this._element_editor.Controls.Add(this._end_from_player);
			this._element_editor.Controls.Add(this._start_from_player);
			this._element_editor.Controls.Add(this.label2);
			this._element_editor.Controls.Add(this.label1);
			this._element_editor.Controls.Add(this.Start);
			this._element_editor.Controls.Add(this._end);
			this._element_editor.Controls.Add(this._length);
			this._element_editor.Controls.Add(this._start);
			this._element_editor.Dock = System.Windows.Forms.DockStyle.Fill;
			this._element_editor.Location = new System.Drawing.Point(0, 0);
			this._element_editor.Name = "_element_editor";
			this._element_editor.Size = new System.Drawing.Size(433, 174);
			this._element_editor.TabIndex = 0;
			this._element_editor.TabStop = false;
			// 
			// _end_from_player
			// 
			this._end_from_player.Location = new System.Drawing.Point(289, 43);
			this._end_from_player.Name = "_end_from_player";
			this._end_from_player.Size = new System.Drawing.Size(75, 23);
			this._end_from_player.TabIndex = 8;
			this._end_from_player.Text = "From Player";
			this._end_from_player.UseVisualStyleBackColor = true;
			this._end_from_player.Click += new System.EventHandler(this.from_player_Click);
			// 
			// _start_from_player
			// 
			this._start_from_player.Location = new System.Drawing.Point(289, 18);
			this._start_from_player.Name = "_start_from_player";
			this._start_from_player.Size = new System.Drawing.Size(75, 23);
			this._start_from_player.TabIndex = 7;
			this._start_from_player.Text = "From Player";
			this._start_from_player.UseVisualStyleBackColor = true;
			this._start_from_player.Click += new System.EventHandler(this.from_player_Click);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(6, 48);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(26, 13);
			this.label2.TabIndex = 5;
			this.label2.Text = "End";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 75);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(40, 13);
			this.label1.TabIndex = 4;
			this.label1.Text = "Length";
			// 
			// Start
			// 
			this.Start.AutoSize = true;
			this.Start.Location = new System.Drawing.Point(6, 21);
			this.Start.Name = "Start";
			this.Start.Size = new System.Drawing.Size(29, 13);
			this.Start.TabIndex = 3;
			this.Start.Text = "Start";
			// 
			// _select_from_player
			// 
			this._select_from_player.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._select_from_player.Image = ((System.Drawing.Image)(resources.GetObject("_select_from_player.Image")));
			this._select_from_player.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._select_from_player.Name = "_select_from_player";
			this._select_from_player.Size = new System.Drawing.Size(23, 22);
			this._select_from_player.Text = "toolStripButton1";
			this._select_from_player.ToolTipText = "Select Subtitle From Player Position";
			this._select_from_player.Click += new System.EventHandler(this._select_from_player_Click);
			// 
			// _text
			// 
			this._text.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this._text.Location = new System.Drawing.Point(6, 100);
			this._text.Name = "_text";
			this._text.Size = new System.Drawing.Size(421, 71);
			this._text.TabIndex = 9;
			this._text.Text = "";
			this._text.TextChanged += new System.EventHandler(this._text_TextChanged);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// _about
			// 
			this._about.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._about.Image = ((System.Drawing.Image)(resources.GetObject("_about.Image")));
			this._about.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._about.Name = "_about";
			this._about.Size = new System.Drawing.Size(23, 22);
			this._about.Text = "toolStripButton1";
			this._about.ToolTipText = "About Sted";
			this._about.Click += new System.EventHandler(this._about_Click);
			// 
			// _end
			// 
			this._end.Hour = 0;
			this._end.HourVisible = true;
			this._end.Length = System.TimeSpan.Parse("00:00:00");
			this._end.Location = new System.Drawing.Point(50, 46);
			this._end.Millisecond = 0;
			this._end.MillisecondVisible = true;
			this._end.Minute = 0;
			this._end.MinuteVisible = true;
			this._end.Name = "_end";
			this._end.Second = 0;
			this._end.SecondVisible = true;
			this._end.Size = new System.Drawing.Size(233, 21);
			this._end.TabIndex = 2;
			this._end.Time = new System.DateTime(0);
			this._end.ValueChanged += new System.EventHandler(this.time_ValueChanged);
			// 
			// _length
			// 
			this._length.Hour = 0;
			this._length.HourVisible = false;
			this._length.Length = System.TimeSpan.Parse("00:00:00");
			this._length.Location = new System.Drawing.Point(50, 73);
			this._length.Millisecond = 0;
			this._length.MillisecondVisible = true;
			this._length.Minute = 0;
			this._length.MinuteVisible = true;
			this._length.Name = "_length";
			this._length.Second = 0;
			this._length.SecondVisible = true;
			this._length.Size = new System.Drawing.Size(233, 21);
			this._length.TabIndex = 1;
			this._length.Time = new System.DateTime(0);
			this._length.ValueChanged += new System.EventHandler(this.time_ValueChanged);
			// 
			// _start
			// 
			this._start.Hour = 0;
			this._start.HourVisible = true;
			this._start.Length = System.TimeSpan.Parse("00:00:00");
			this._start.Location = new System.Drawing.Point(50, 19);
			this._start.Millisecond = 0;
			this._start.MillisecondVisible = true;
			this._start.Minute = 0;
			this._start.MinuteVisible = true;
			this._start.Name = "_start";
			this._start.Second = 0;
			this._start.SecondVisible = true;
			this._start.Size = new System.Drawing.Size(233, 21);
			this._start.TabIndex = 0;
			this._start.Time = new System.DateTime(0);
			this._start.ValueChanged += new System.EventHandler(this.time_ValueChanged);
			// 
			// UI
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(655, 455);
			this.Controls.Add(this._split);
			this.Controls.Add(this._main_tools);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "UI";
			this.Text = "Subtitles Editor";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UI_FormClosing);
			this._main_tools.ResumeLayout(false);
			this._main_tools.PerformLayout();
			this._split.Panel1.ResumeLayout(false);
			this._split.Panel2.ResumeLayout(false);
			this._split.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._player)).EndInit();
			this._elements_split.Panel1.ResumeLayout(false);
			this._elements_split.Panel1.PerformLayout();
			this._elements_split.Panel2.ResumeLayout(false);
			this._elements_split.ResumeLayout(false);
			this._elements_tools.ResumeLayout(false);
			this._elements_tools.PerformLayout();
			this._element_editor.ResumeLayout(false);
			this._element_editor.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolStrip _main_tools;
		private System.Windows.Forms.SplitContainer _split;
		private System.Windows.Forms.SplitContainer _elements_split;
		private System.Windows.Forms.ToolStrip _elements_tools;
		private System.Windows.Forms.ToolStripButton _new;
		private System.Windows.Forms.ToolStripButton _open;
		private System.Windows.Forms.ToolStripButton _save;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton _move_all;
		private System.Windows.Forms.ListBox _elements;
		private System.Windows.Forms.GroupBox _element_editor;
		private System.Windows.Forms.ToolStripButton _delete;
		private System.Windows.Forms.ToolStripButton _add;
		private System.Windows.Forms.ToolStripButton _up;
		private System.Windows.Forms.ToolStripButton _down;
		private System.Windows.Forms.ToolStripButton _move;
		private AxWMPLib.AxWindowsMediaPlayer _player;
		private TimePicker _start;
		private TimePicker _end;
		private TimePicker _length;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label Start;
		private System.Windows.Forms.ToolStripButton _saveas;
		private System.Windows.Forms.ToolStripButton _open_movie;
		private System.Windows.Forms.Button _start_from_player;
		private System.Windows.Forms.Button _end_from_player;
		private System.Windows.Forms.ToolStripButton _select_from_player;
		private System.Windows.Forms.RichTextBox _text;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton _about;
		#endregion

		/// <summary>
		/// This 5-second span is the length of every element created by _add_Click.
		/// </summary>
		private static TimeSpan DEFAULT_LENGTH = new TimeSpan(0,0,5);

		#region Fields
		/// <summary>
		/// askSave and the constructor use this field directly, while other writes go through
		/// _Dirty to refresh the title.
		/// </summary>
		private bool _dirty;
		private string _subtitle_path;
		/// <summary>
		/// Set only by the _Path setter when a same-named video is found next to the subtitles.
		/// </summary>
		private string _movie_path;
		private ASubtitleManager _manager;
		private SubtitleElement _current;
		/// <summary>
		/// True while code itself is filling the editor controls; the change handlers skip their
		/// work while it is set.
		/// </summary>
		private bool _updating;
		#endregion
	}
}
