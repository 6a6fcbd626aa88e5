// Replacement of the openDicom library's data structures (written for aidScans, not the original code):
// tags, value representations, data elements and sequences, and the reader of a data set.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using openDicom.DataStructure.DataSet;
using openDicom.Registry;

namespace openDicom.DataStructure
{
    public class Tag
    {
        public readonly int Group, Element;

        public Tag(int group, int element)
        {
            Group = group;
            Element = element;
        }

        public DataElementDictionaryEntry GetDictionaryEntry()
        {
            DataElementDictionaryEntry entry = DataElementDictionary.Global[this];
            return entry != null ? entry : new DataElementDictionaryEntry("Unknown data element " + this, "UN", "1");
        }

        public override string ToString()
        {
            return string.Format("({0:X4},{1:X4})", Group, Element);
        }
    }

    public class VR
    {
        private static readonly Dictionary<string, string> longNames = new Dictionary<string, string>
        {
            {"AE", "Application Entity"}, {"AS", "Age String"}, {"AT", "Attribute Tag"}, {"CS", "Code String"},
            {"DA", "Date"}, {"DS", "Decimal String"}, {"DT", "Date Time"}, {"FL", "Floating Point Single"},
            {"FD", "Floating Point Double"}, {"IS", "Integer String"}, {"LO", "Long String"}, {"LT", "Long Text"},
            {"OB", "Other Byte String"}, {"OF", "Other Float String"}, {"OW", "Other Word String"},
            {"PN", "Person Name"}, {"SH", "Short String"}, {"SL", "Signed Long"}, {"SQ", "Sequence of Items"},
            {"SS", "Signed Short"}, {"ST", "Short Text"}, {"TM", "Time"}, {"UI", "Unique Identifier"},
            {"UL", "Unsigned Long"}, {"UN", "Unknown"}, {"US", "Unsigned Short"}, {"UT", "Unlimited Text"}
        };

        public readonly Tag Tag;
        public readonly string Name;

        public VR(Tag tag, string name)
        {
            Tag = tag;
            Name = name;
        }

        public string ToLongString()
        {
            string longName;
            return longNames.TryGetValue(Name, out longName) ? longName : Name;
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// Reads the data elements of a little endian data set, with explicit or implicit VRs,
    /// defined and undefined lengths, sequences, items and encapsulated pixel data.
    /// </summary>
    internal class DataSetReader
    {
        private const uint Undefined = 0xFFFFFFFF;
        private static readonly string[] longLengthVRs = { "OB", "OW", "OF", "SQ", "UT", "UN" };
        private readonly byte[] bytes;
        public int Position;
        public bool ExplicitVR;

        public DataSetReader(byte[] bytes, int position, bool explicitVR)
        {
            this.bytes = bytes;
            Position = position;
            ExplicitVR = explicitVR;
        }

        public int PeekGroup()
        {
            return Position + 2 <= bytes.Length ? BitConverter.ToUInt16(bytes, Position) : -1;
        }

        private ushort ReadUInt16()
        {
            Position += 2;
            return BitConverter.ToUInt16(bytes, Position - 2);
        }

        private uint ReadUInt32()
        {
            Position += 4;
            return BitConverter.ToUInt32(bytes, Position - 4);
        }

        /// <summary>
        /// Adds the elements up to end, or up to a delimitation item, to the sequence.
        /// </summary>
        public void ReadInto(Sequence sequence, long end)
        {
            while (Position < end && Position < bytes.Length)
            {
                DataElement element = Next();
                if (element == null)
                {
                    return;
                }
                sequence.Add(element);
            }
        }

        /// <summary>
        /// Reads one data element; null for a delimitation item.
        /// </summary>
        public DataElement Next()
        {
            long start = Position;
            Tag tag = new Tag(ReadUInt16(), ReadUInt16());
            if (tag.Group == 0xFFFE)
            {
                ReadUInt32();
                return null;
            }
            string vr;
            uint length;
            if (ExplicitVR || tag.Group == 2)
            {
                vr = Encoding.ASCII.GetString(bytes, Position, 2);
                Position += 2;
                if (Array.IndexOf(longLengthVRs, vr) >= 0)
                {
                    Position += 2;
                    length = ReadUInt32();
                }
                else
                {
                    length = ReadUInt16();
                }
            }
            else
            {
                DataElementDictionaryEntry entry = DataElementDictionary.Global[tag];
                vr = entry != null ? entry.VR.Substring(0, 2) : "UN";
                length = ReadUInt32();
            }
            if (length == Undefined && tag.Group == 0x7FE0 && tag.Element == 0x10)
            {
                return new DataElement(tag, new VR(tag, vr), length, start, ReadFragments().ToArray(), null);
            }
            if (vr == "SQ" || length == Undefined)
            {
                return new DataElement(tag, new VR(tag, "SQ"), length, start, ReadItems(length).ToArray(), null);
            }
            byte[] raw = new byte[Math.Min(length, bytes.Length - Position)];
            Array.Copy(bytes, Position, raw, 0, raw.Length);
            Position += raw.Length;
            return new DataElement(tag, new VR(tag, vr), length, start, Decode(vr, raw), raw);
        }

        private List<object> ReadItems(uint length)
        {
            long end = length == Undefined ? bytes.Length : Position + length;
            List<object> items = new List<object>();
            while (Position < end)
            {
                ReadUInt16();
                ushort element = ReadUInt16();
                uint itemLength = ReadUInt32();
                if (element == 0xE0DD)
                {
                    break;
                }
                Sequence item = new Sequence();
                ReadInto(item, itemLength == Undefined ? bytes.Length : Position + itemLength);
                items.Add(item);
            }
            return items;
        }

        private List<object> ReadFragments()
        {
            List<object> fragments = new List<object>();
            while (Position < bytes.Length)
            {
                ReadUInt16();
                ushort element = ReadUInt16();
                uint fragmentLength = ReadUInt32();
                if (element == 0xE0DD)
                {
                    break;
                }
                byte[] fragment = new byte[fragmentLength];
                Array.Copy(bytes, Position, fragment, 0, fragment.Length);
                Position += fragment.Length;
                fragments.Add(fragment);
            }
            return fragments;
        }

        private static object[] Decode(string vr, byte[] raw)
        {
            switch (vr)
            {
                case "US": return Numbers(raw, 2, i => BitConverter.ToUInt16(raw, i));
                case "SS": return Numbers(raw, 2, i => BitConverter.ToInt16(raw, i));
                case "UL": return Numbers(raw, 4, i => BitConverter.ToUInt32(raw, i));
                case "SL": return Numbers(raw, 4, i => BitConverter.ToInt32(raw, i));
                case "FL": return Numbers(raw, 4, i => BitConverter.ToSingle(raw, i));
                case "FD": return Numbers(raw, 8, i => BitConverter.ToDouble(raw, i));
                case "AT": return Numbers(raw, 4, i => new Tag(BitConverter.ToUInt16(raw, i), BitConverter.ToUInt16(raw, i + 2)));
                case "OW":
                    ushort[] words = new ushort[raw.Length / 2];
                    Buffer.BlockCopy(raw, 0, words, 0, words.Length * 2);
                    return new object[] { words };
                case "OB": case "OF": case "UN":
                    return new object[] { raw };
            }
            string text = Encoding.ASCII.GetString(raw).TrimEnd('\0', ' ');
            if (text.Length == 0)
            {
                return new object[0];
            }
            string[] parts = text.Split('\\');
            object[] values = new object[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                long integer;
                double number;
                if (vr == "IS" && long.TryParse(parts[i].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out integer))
                    values[i] = integer;
                else if (vr == "DS" && double.TryParse(parts[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                    values[i] = number;
                else
                    values[i] = parts[i].Trim();
            }
            return values;
        }

        private static object[] Numbers(byte[] raw, int size, Func<int, object> read)
        {
            object[] values = new object[raw.Length / size];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = read(i * size);
            }
            return values;
        }
    }
}

namespace openDicom.DataStructure.DataSet
{
    public class DataElement
    {
        public readonly Tag Tag;
        public readonly VR VR;
        public readonly long ValueLength;
        public readonly long StreamPosition;
        /// <summary>
        /// The decoded values: strings, numbers, a ushort[] (OW), a byte[] (OB, UN),
        /// the items of a sequence, or the fragments of encapsulated pixel data.
        /// </summary>
        public readonly object[] Value;
        internal readonly byte[] Raw;

        internal DataElement(Tag tag, VR vr, long valueLength, long streamPosition, object[] value, byte[] raw)
        {
            Tag = tag;
            VR = vr;
            ValueLength = valueLength;
            StreamPosition = streamPosition;
            Value = value;
            Raw = raw;
        }
    }

    public class Sequence : IEnumerable
    {
        private List<DataElement> elements = new List<DataElement>();

        internal void Add(DataElement element)
        {
            elements.Add(element);
        }

        internal DataElement Find(int group, int element)
        {
            return elements.Find(e => e.Tag.Group == group && e.Tag.Element == element);
        }

        /// <summary>
        /// Every data element, those inside the items of sequences too, in stream order.
        /// </summary>
        public Sequence GetJointSubsequences()
        {
            Sequence joint = new Sequence();
            foreach (DataElement element in elements)
            {
                joint.Add(element);
                if (element.VR.Name == "SQ")
                {
                    foreach (Sequence item in element.Value)
                    {
                        joint.elements.AddRange(item.GetJointSubsequences().elements);
                    }
                }
            }
            return joint;
        }

        public IEnumerator GetEnumerator()
        {
            return elements.GetEnumerator();
        }
    }
}
