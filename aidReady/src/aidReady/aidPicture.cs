using System.Drawing;
using System.IO;

namespace aidReady
{
    public class aidPicture
    {
        /// <summary>
        /// The picture in the file, or null when the file holds no picture.
        /// </summary>
        public static Image loadImage(string path)
        {
            try
            {
                return Image.FromStream(new MemoryStream(File.ReadAllBytes(path)));
            }
            catch
            {
                return null;
            }
        }
    }
}
