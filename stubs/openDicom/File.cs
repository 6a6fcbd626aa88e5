// Replacement of the openDicom library's files and pixel data (written for aidScans, not the original code):
// ACR-NEMA files (a data set from the first byte) and DICOM files (preamble, "DICM", file meta group).
using System;
using System.IO;
using openDicom.DataStructure;
using openDicom.DataStructure.DataSet;

namespace openDicom
{
    public class PixelData
    {
        private readonly DataElement pixels;
        public readonly int Rows, Columns, BitsAllocated, SamplesPerPixel;
        public readonly bool IsJpeg;

        internal PixelData(Sequence dataSet, DataElement pixels, string transferSyntax)
        {
            this.pixels = pixels;
            Rows = UInt16(dataSet, 0x0010);
            Columns = UInt16(dataSet, 0x0011);
            BitsAllocated = UInt16(dataSet, 0x0100);
            SamplesPerPixel = Math.Max(1, UInt16(dataSet, 0x0002));
            IsJpeg = transferSyntax.StartsWith("1.2.840.10008.1.2.4.");
        }

        private static int UInt16(Sequence dataSet, int element)
        {
            DataElement e = dataSet.Find(0x0028, element);
            return e != null && e.Raw != null && e.Raw.Length >= 2 ? BitConverter.ToUInt16(e.Raw, 0) : 0;
        }

        /// <summary>
        /// Native pixel data: one array holding all frames.
        /// Encapsulated: the offset table, then one array a fragment.
        /// </summary>
        public byte[][] ToBytesArray()
        {
            if (pixels.Raw != null)
            {
                return new byte[][] { pixels.Raw };
            }
            return Array.ConvertAll(pixels.Value, fragment => (byte[])fragment);
        }
    }
}

namespace openDicom.File
{
    public class AcrNemaFile
    {
        protected Sequence dataSet = new Sequence();
        protected string transferSyntax = "1.2.840.10008.1.2";
        private PixelData pixelData;

        public AcrNemaFile(string fileName, bool preloadToMemory) : this(System.IO.File.ReadAllBytes(fileName), 0)
        {
        }

        protected AcrNemaFile(byte[] bytes, int position)
        {
            DataSetReader reader = new DataSetReader(bytes, position, false);
            if (position > 0)
            {
                while (reader.PeekGroup() == 2)
                {
                    DataElement element = reader.Next();
                    dataSet.Add(element);
                    if (element.Tag.Element == 0x0010)
                    {
                        transferSyntax = ((string)element.Value[0]).TrimEnd('\0');
                    }
                }
                reader.ExplicitVR = transferSyntax != "1.2.840.10008.1.2";
            }
            reader.ReadInto(dataSet, bytes.Length);
            DataElement pixels = dataSet.Find(0x7FE0, 0x0010);
            if (pixels != null)
            {
                pixelData = new PixelData(dataSet, pixels, transferSyntax);
            }
        }

        /// <summary>
        /// An ACR-NEMA file has no preamble: it starts with a data element of group 0008.
        /// </summary>
        public static bool IsAcrNemaFile(string fileName)
        {
            byte[] start = ReadStart(fileName, 2);
            return start.Length == 2 && start[0] == 0x08 && start[1] == 0;
        }

        protected static byte[] ReadStart(string fileName, int count)
        {
            using (FileStream stream = System.IO.File.OpenRead(fileName))
            {
                byte[] start = new byte[Math.Min(count, stream.Length)];
                stream.Read(start, 0, start.Length);
                return start;
            }
        }

        public Sequence GetJointDataSets()
        {
            return dataSet;
        }

        public bool HasPixelData
        {
            get { return pixelData != null; }
        }

        public PixelData PixelData
        {
            get { return pixelData; }
        }
    }

    public class DicomFile : AcrNemaFile
    {
        public DicomFile(string fileName, bool preloadToMemory) : base(System.IO.File.ReadAllBytes(fileName), 132)
        {
        }

        /// <summary>
        /// A DICOM file: a 128-byte preamble, then "DICM".
        /// </summary>
        public static bool IsDicomFile(string fileName)
        {
            byte[] start = ReadStart(fileName, 132);
            return start.Length == 132 && start[128] == 'D' && start[129] == 'I' && start[130] == 'C' && start[131] == 'M';
        }
    }
}
