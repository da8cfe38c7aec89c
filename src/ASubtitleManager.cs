/*
 * Defines the shared base for subtitle file handlers: it keeps an ordered list of SubtitleElement
 * objects and lets callers insert, delete and reorder them by position. Load and Save wrap the
 * format-specific load and save steps in file streams, and both sort the list by start time. Load
 * sorts after reading, and Save sorts before writing, so the file and the in-memory order agree.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Sted
{
    public abstract class ASubtitleManager
    {
        #region Fields
        /// <summary>
        /// Backing list that derived formats fill in load and read in save; its order only follows
        /// start times right after Sort.
        /// </summary>
        protected List<SubtitleElement> _elements;
        #endregion

        #region Constructor
        public ASubtitleManager()
        {
            _elements = new List<SubtitleElement>();
        }
        #endregion

        #region Properties
        public List<SubtitleElement> Elements
        {
            // Returns a new list each call, so adding or removing items in it leaves this manager
            // unchanged, but the SubtitleElement objects are shared and changes to them show here.
            get { return new List<SubtitleElement>(_elements); }
        }

        public SubtitleElement this[int index]
        {
            get { return _elements[index]; }
        }

        public int Count
        {
            get { return _elements.Count; }
        }
        #endregion

        #region Methods
        public void Sort()
        {
            _elements.Sort();
        }

        /// <summary>
        /// Inserts after the given position: index -1 puts the element first, and Count-1 appends
        /// it; anything outside -1..Count-1 returns null and adds nothing.
        /// </summary>
        public SubtitleElement Add(int index, SubtitleElement element)
        {
            index++;
            if (index < 0 || index > _elements.Count)
                return null;
            if (index < _elements.Count)
                _elements.Insert(index, element);
            else
                _elements.Add(element);
            return element;
        }

        public SubtitleElement Delete(int index)
        {
            // An out-of-range index returns null instead of throwing, so callers can test the
            // result.
            if (index < 0 || index >= _elements.Count)
                return null;
            SubtitleElement result = _elements[index];
            _elements.RemoveAt(index);
            return result;
        }

        public bool Up(int index)
        {
            // Index 0 cannot move up; the element is taken out and reinserted one slot earlier.
            if (index < 1 || index >= _elements.Count)
                return false;
            SubtitleElement element = _elements[index];
            _elements.RemoveAt(index);
            index--;
            _elements.Insert(index, element);
            return true;
        }

        public bool Down(int index)
        {
            // The last element cannot move down; after removal the target slot may equal the
            // shortened count, hence the append branch below.
            if (index < 0 || index >= _elements.Count - 1)
                return false;
            SubtitleElement element = _elements[index];
            _elements.RemoveAt(index);
            index++;
			if (index < _elements.Count)
				_elements.Insert(index, element);
			else
				_elements.Add(element);
            return true;
        }

        /// <summary>
        /// Load the available subtitle from file
        /// </summary>
        /// <param name="path">Path of the file to use</param>
        public void Load(string path)
        {
            // Elements read here are added to whatever the list already holds.
            using (StreamReader reader = new StreamReader(path))
                load(reader);
            Sort();
        }

        protected abstract void load(StreamReader reader);

        /// <summary>
        /// Save the available subtitle to file
        /// </summary>
        /// <param name="path">Path of the file to use</param>
        public void Save(string path)
        {
            Sort();
            using (StreamWriter writer = new StreamWriter(path, false))
                save(writer);
        }

        public abstract void save(StreamWriter writer);
        #endregion
    }
}
