/*
 * Keeps palettes in a SortedList keyed by name, so the keys stay in sorted order. The class adds a
 * typed indexer, replacement of a palette under a name, reverse lookup from a palette to its name,
 * and a copy of the names. PaletteException can only be constructed from inside the assembly.
 */
using System;
using System.Collections;
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.Utils.Serializing;

namespace DevExpress.XtraCharts {
    public class PaletteException : Exception {
        internal PaletteException() { }
        internal PaletteException(string message) : base(message) {}
        internal PaletteException(string message, Exception innerException) : base(message, innerException) {}
    }

    public class PaletteListBase : SortedList {
        // Accessors
        [Description("Provides access to individual palettes in the list by their names.")]
        public virtual Palette this[string name] { get { return ((Palette)base[name]); } }
        // Methods
        protected internal bool ContainsName(string name) {
            return base.IndexOfKey(name) >= 0;
        }
        protected void ReplacePalette(string name, Palette palette) {
            if (palette == null)
                throw new ArgumentNullException("palette");
            // Setting the SortedList indexer adds a new entry when the name is absent, so this
            // also inserts.
            base[name] = palette;
        }
        protected internal virtual string GetPaletteName(Palette palette) {
            if (palette == null)
                throw new ArgumentNullException("palette");
            // Linear scan that compares references; it returns an empty string when the palette is
            // not stored.
            foreach (string name in Keys) {
                if ((object)this[name] == (object)palette) return name;
            }
            return string.Empty;
        }
        public string[] GetPaletteNames() {
            // Returns a new array in the list's sorted key order, so changing it leaves the list
            // unchanged.
            string[] names = new string[Keys.Count];
            Keys.CopyTo(names, 0);
            return names;
        }
    }
}
