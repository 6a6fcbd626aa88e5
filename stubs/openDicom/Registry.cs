// Replacement of the openDicom library's registry (written for aidScans, not the original code):
// the data element and UID dictionaries that DICOM.dll loads, in this replacement's own layout.
using System.Collections.Generic;
using System.IO;
using openDicom.DataStructure;

namespace openDicom.Registry
{
    /// <summary>
    /// The layout this replacement reads: one entry a line, its fields separated by tabs.
    /// </summary>
    public enum DictionaryFileFormat
    {
        BinaryFormat
    }

    public class DataElementDictionaryEntry
    {
        public string Description;
        public string VR;
        public string VM;

        public DataElementDictionaryEntry(string description, string vr, string vm)
        {
            Description = description;
            VR = vr;
            VM = vm;
        }
    }

    /// <summary>
    /// Lines "(gggg,eeee) VR VM Description"; the last dictionary loaded serves Tag.GetDictionaryEntry.
    /// </summary>
    public class DataElementDictionary
    {
        internal static DataElementDictionary Global = new DataElementDictionary();
        private Dictionary<string, DataElementDictionaryEntry> entries = new Dictionary<string, DataElementDictionaryEntry>();

        public void LoadFrom(string fileName, DictionaryFileFormat fileFormat)
        {
            foreach (string line in System.IO.File.ReadAllLines(fileName))
            {
                string[] fields = line.Split('\t');
                if (fields.Length == 4)
                {
                    entries[fields[0].ToUpperInvariant()] = new DataElementDictionaryEntry(fields[3], fields[1], fields[2]);
                }
            }
            Global = this;
        }

        public DataElementDictionaryEntry this[Tag tag]
        {
            get
            {
                DataElementDictionaryEntry entry;
                return entries.TryGetValue(tag.ToString(), out entry) ? entry : null;
            }
        }
    }

    /// <summary>
    /// Lines "UID Name Type".
    /// </summary>
    public class UidDictionary
    {
        private Dictionary<string, string> names = new Dictionary<string, string>();

        public void LoadFrom(string fileName, DictionaryFileFormat fileFormat)
        {
            foreach (string line in System.IO.File.ReadAllLines(fileName))
            {
                string[] fields = line.Split('\t');
                if (fields.Length >= 2)
                {
                    names[fields[0]] = fields[1];
                }
            }
        }
    }
}
