using System;

namespace scans
{
    /// <summary>
    /// This is ALL the news that's fit to inform you of the whereabouts of your mouse within an image.
    /// </summary>
    /// <param name="index">Index, specifiys the Image index which the Mouse has moved in. Will be 0 typically on standard Images.</param>
    /// <param name="x">The X position in the actual Image in CT/DICOM Units.</param>
    /// <param name="y">The Y position in the actual Image in CT/DICOM Units.</param>
    public delegate void MousePosition(int index, int x, int y);
}
