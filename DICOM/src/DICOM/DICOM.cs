/*
 * Loads DICOM and ACR-NEMA files into image sources and a list of header entries. loadImages loads
 * the element and UID dictionaries once, then addHeaders opens the file and turns each data
 * element into a HeaderElement. While it does so, it records the pixel representation and the
 * palette lookup tables in fields. prepareSources then reads those fields, so addHeaders has to
 * run first for each file. prepareSources cuts the pixel data into frames and wraps each frame in
 * a DICOMSource, which maps stored values to display colours through the base class window.
 */
using System;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;
using System.Collections;
using openDicom;
using openDicom.File;
using openDicom.Registry;
using openDicom.DataStructure;
using openDicom.DataStructure.DataSet;
using EltaTix;

namespace DICOMSource {
    [Serializable]
    class DICOMSource : ProcessingImageSource {
        /// <summary>
        /// Chooses which colour mapping getColor uses. It is false for 16-bit grey frames, whose
        /// raw values still need windowing, and true for frames already packed as RGB.
        /// </summary>
        private bool isRGB;
        /// <summary>
        /// Takes over the caller's array: the caller's reference is set to null, so only this
        /// source holds the pixels. The array is indexed [x, y], so dimension 0 is the width.
        /// </summary>
        public DICOMSource(ref int[,] img, Boolean isRGB) {
            this.isRGB = isRGB;
            data = img;
            w = data.GetLength(0);
            h = data.GetLength(1);
            img = null;
        }
        protected override int getColor(int value)
        {
            // Passes the base class window bounds (left, center, right) and the colour flag to the
            // shared static mapping.
            int val = (int)getColor(left, center, right, value, isRGB);
            return val;
        }
    }

    public class DICOMLoader : ILoader {
        public override string Description
        {
            get {return "DICOM files";}
        }
        public override string TypeFilter
        {
            get { return "*.dcm"; }
        }

        //DataElementDictionary used to retrieve element names from data element tags.
        private DataElementDictionary dataElementDictionary =
            new DataElementDictionary();

        //UidDictionary used to retrieve file transfer syntax, study class and so on.
        private UidDictionary uidDictionary = new UidDictionary();

        /// <summary>
        /// The dictionary files are looked up beside the loaded assembly, in its dd subfolder.
        /// </summary>
        static Uri path = new Uri(System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
        static string baseP = System.IO.Path.GetDirectoryName(path.LocalPath);
        /// <summary>
        /// The per-file state that addHeaders fills and prepareSources reads. The three arrays are
        /// the palette lookup tables from tags (0028,1201) to (0028,1203), and pixelRepresentation
        /// comes from (0028,0103), where 0 means unsigned.
        /// </summary>
        private ushort[] reds, greens, blues;
        private int pixelRepresentation = 1;
        /// <summary>
        /// Set only when both dictionaries load, so a failed load is tried again on the next
        /// loadImages call.
        /// </summary>
        private Boolean flag = false;

        private int[,] getPicture(Bitmap bmp) {
            int w = bmp.Width;
            int h = bmp.Height;
            int[,] img = new int[w, h];
            for (int x = 0; x < w; x++) {
                for (int y = 0; y < h; y++) {
                    // Each pixel becomes the colour's 32-bit ARGB value, alpha included.
                    img[x, y] = bmp.GetPixel(x, y).ToArgb(); ;
                }
            }
            return img;
        }

        private unsafe int[,] getPicture2(Bitmap bmp) {
            int w = bmp.Width;
            int h = bmp.Height;
            int[,] img = new int[w, h];
            System.Drawing.Imaging.BitmapData bitmapData = bmp.LockBits(
                                new Rectangle(0, 0, w, h),
                                System.Drawing.Imaging.ImageLockMode.ReadOnly,
                                System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            // Despite its name, scan0 holds the row stride in bytes.
            int scan0 = bitmapData.Stride;
            byte* p = (byte*)(void*)bitmapData.Scan0;
            // Rows are padded to the stride. For example, a width of 5 gives 15 bytes of pixels,
            // and with a stride of 16 the one padding byte is skipped after each row.
            int nOffset = scan0 - w * 3;
            for (int y = 0; y < h; ++y) {
                for (int x = 0; x < w; ++x) {
                    // Format24bppRgb stores bytes in blue, green, red order, so this packs
                    // 0xRRGGBB with no alpha byte.
                    img[x, y] = p[0] + (p[1] << 8) + (p[2] << 16);
                    p += 3;
                }
                p += nOffset;
            }
            bmp.UnlockBits(bitmapData);
            return img;
        }

        public void prepareSources(AcrNemaFile file, ref ArrayList images) {
            int imageWidth = file.PixelData.Columns;
            int imageHeight = file.PixelData.Rows;
            int bits = file.PixelData.BitsAllocated;
            int colorSamples = file.PixelData.SamplesPerPixel;

            byte[][] pixele = file.PixelData.ToBytesArray();
            if (!file.PixelData.IsJpeg) {
                if (imageWidth <= 0 || imageHeight <= 0 ||
                    (colorSamples == 1 && bits != 8 && bits != 16)) {
                    throw new InvalidDataException("Unsupported image dimensions or bit depth.");
                }
                // Grey data takes 1 or 2 bytes per sample, and colour data takes 3 interleaved
                // bytes.
                int bytesPerPixel = colorSamples == 1 ? bits / 8 : 3;
                int numberOfPixels = pixele[0].Length * 8 / imageWidth
                    / imageHeight / file.PixelData.BitsAllocated;
                // All frames lie one after another in the single item pixele[0]. Each pass of the
                // loop reads one whole frame and moves imageI past it.
                for (int imageI = 0, k = 0; imageI < pixele[0].Length; ) {
                    // The product is computed as a long so that large sizes cannot overflow before
                    // they are compared with the bytes left.
                    if ((long)imageWidth * imageHeight * bytesPerPixel > pixele[k].Length - imageI) {
                        // For example, a single 3x3 8-bit frame has 9 bytes padded to 10. After
                        // that frame exactly 1 byte remains, so reading stops instead of throwing.
                        if (imageI > 0 && pixele[k].Length - imageI == 1) {
                            break; //the byte that pads pixel data of odd length to an even one
                        }
                        throw new InvalidDataException("Pixel data is shorter than the image dimensions.");
                    }
                    int[,] img = new int[imageWidth, imageHeight];

                    Boolean isRGB = false;
                    // Rows are read in order, so the bytes go row by row into img[x, y].
                    for (int y = 0; y < imageHeight; y++) {
                        for (int x = 0; x < imageWidth; x++) {
                            int value = 0;
                            if (colorSamples == 1) {
                                switch (bits) {
                                    case 8:
                                        int val = pixele[k][imageI];
                                        imageI++;
                                        if ((reds != null) && (greens != null) && (blues != null)) {
                                            // Palette entries are 16-bit and only their high byte
                                            // is kept. For example, red 0xFF00, green 0x8000 and
                                            // blue 0x0000 give 0xFF8000.
                                            value = ((reds[val] >> 8) << 16) + ((greens[val] >> 8) << 8) + (blues[val] >> 8);
                                            isRGB = true;
                                        }
                                        else {
                                            // Without a palette, the 8-bit value is mapped through
                                            // a fixed window (0, 127, 255) and is then treated as
                                            // already coloured.
                                            value = ProcessingImageSource.getColor(0, 127, 255, val, false);
                                            isRGB = true;
                                        }
                                        break;
                                    case 16:
                                        // A pixel representation of 0 reads the two bytes as
                                        // unsigned, and anything else reads them as signed.
                                        // BitConverter uses the machine's byte order.
                                        int val2 = pixelRepresentation == 0 ? (int)BitConverter.ToUInt16(pixele[k], imageI) : BitConverter.ToInt16(pixele[k], imageI);
                                        // Raw 16-bit values are kept, and DICOMSource windows them
                                        // later.
                                        isRGB = false;
                                        value = val2;
                                        imageI += 2;
                                        break;
                                }
                            }
                            else { 
                                // The three interleaved samples are packed as 0xRRGGBB before they
                                // are mapped.
                                value = ProcessingImageSource.getColor(0, 127, 255, (pixele[k][imageI] << 16) + (pixele[k][imageI + 1] << 8) + pixele[k][imageI + 2], true); 
                                isRGB = true;
                                imageI += 3;
                            }
                            img[x, y] = value;
                        }
                    }


                    // isRGB holds whatever the frame's last pixel set.
                    images.Add(new DICOMSource(ref img, isRGB));
                }
            }
            else {
                // In encapsulated pixel data, the first item is the basic offset table rather than
                // a frame. It is skipped, and each remaining item is decoded as one image.
                int len = pixele.GetLength(0) - 1;
                int[,] img = null;
                Boolean isRGB = true;
                for (int i = 0; i < len; i++) {
                    try {
                        using (MemoryStream stream = new MemoryStream(pixele[i + 1]))
                        using (Image frame = Image.FromStream(stream)) {
                            // If the decoded image is not a Bitmap, the call throws and the frame
                            // is dropped by the empty catch below.
                            img = getPicture2(frame as Bitmap);
                        }
                        images.Add(new DICOMSource(ref img, isRGB));
                    }
                    catch { }
                }
            }
            return;
        }

        /// <summary>
        /// This method initializes DataElementDictionary and UidDictionary objects.
        /// </summary>
        private Boolean initDict() {
            try {
                //Load dictionary matching data elements and descriptions from file.
                dataElementDictionary.LoadFrom(
                    baseP+"\\dd\\dicom-elements-2007.dic",
                    DictionaryFileFormat.BinaryFormat);

                //Load dictionary for DICOM UIDs.
                uidDictionary.LoadFrom(
                    baseP + "\\dd\\dicom-uids-2007.dic",
                    DictionaryFileFormat.BinaryFormat);
                // Reached only when both dictionary loads succeed.
                flag = true;
            }
            catch (Exception exc) {
                Console.Error.WriteLine(
                    "Problems processing dictionaries: " + exc);
                return false;
            }

            return true;
        }

        private AcrNemaFile openFile(string fileName) {
            AcrNemaFile file = null;
            try {
                // The DICOM check runs first, and the ACR-NEMA check is the fallback. A file that
                // passes neither check, or that throws, leaves file null.
                if (DicomFile.IsDicomFile(fileName))
                //Open a DICOM file.
                    file = new DicomFile(fileName, false);
                else if (AcrNemaFile.IsAcrNemaFile(fileName))
                //Open an ACR-NEMA file.
                    file = new AcrNemaFile(fileName, false);
                else {
                    Console.Error.WriteLine(
                        "Selected file is wether a DICOM nor an ACR-NEMA file.");
                }
            }
            catch (Exception exc) {
                Console.Error.WriteLine(
                    "Problems processing DICOM file:\n" + exc);
            }

            return file;
        }

        /// <summary>
        /// On each data set of main sequence of the DICOM or ACR-NEMA selected file,
        /// this method retrieves data element tag, description and value, and adds
        /// a new header element for each of them.
        /// </summary>
        private void addHeaders(String fileName, ref ArrayList images, ref ArrayList headers) {
            // Headers are replaced for each file, while images are appended to whatever the list
            // already holds.
            headers.Clear();
            AcrNemaFile file = openFile(fileName);
            if (file == null) {
                return;
            }
            // Walks the joined data sets of the file as one flat sequence of data elements.
            Sequence mainSequence = ((Sequence)(file.GetJointDataSets())).GetJointSubsequences();
            string outputString = "", id = "", description = "", name = "", vm = "", vr = ""
                ,length = "", images_position = "";
            reds = greens = blues = null;
            // Resetting the lookup tables and pixel representation here stops values from a
            // previous file from affecting this one.
            pixelRepresentation = 1; //signed, unless the file says otherwise

            foreach (DataElement element in mainSequence) {
                images_position = element.StreamPosition.ToString();
                id = element.Tag.ToString();
                 
                vr = element.VR.ToLongString();
                DataElementDictionaryEntry entry = dataElementDictionary[element.Tag];
                if (entry != null) {
                    vm = entry.VM.ToString();
                }
                description = element.VR.Tag.GetDictionaryEntry().Description;
                length = element.ValueLength.ToString();

                outputString = "";
                // Multiple values are joined with "|". For example, the values 512 and 512 become
                // "512|512".
                foreach (object value in element.Value) {
                    if (outputString != "") {
                        outputString += "|";
                    }
                    outputString += value.ToString();
                }
                HeaderElement he = new HeaderElement(id, description, outputString);
                headers.Add(he);
                if (id == "(0028,0103)") {
                    // Only the first value of each of these tags is used, so the tag strings must
                    // match the "(gggg,eeee)" form that Tag.ToString produces.
                    pixelRepresentation = (ushort)element.Value[0];
                }
                if (id == "(0028,1201)") {
                    reds = (ushort[])element.Value[0];
                }
                if (id == "(0028,1202)") {
                    greens = (ushort[])element.Value[0];
                }
                if (id == "(0028,1203)") {
                    blues = (ushort[])element.Value[0];
                }
            }
            // Pixel decoding starts only after the whole header scan, because the scan supplies
            // the palette and signedness that decoding needs.
            if (file.HasPixelData) {
                prepareSources(file, ref images);
            }
        }

        /// <summary>
        /// Returns 0 only when an exception escapes. A file that cannot be opened still returns 1,
        /// with its headers cleared and no images added.
        /// </summary>
        public override int loadImages(string fileName, ref ArrayList imageCollection, ref ArrayList headers) {
            try {
                if (!flag) {
                    initDict();
                }

                addHeaders(fileName, ref imageCollection, ref headers);
                return 1;
            }
            catch {
                return 0;
            }
        }
    }
}
