namespace scans
{
    /// <summary>
    /// This is ALL the news that's fit to say that the Window and Level have been changed.
    /// </summary>
    /// <param name="left">The Left value in CT/DICOM units.</param>
    /// <param name="center">The Center value in CT/DICOM units.</param>
    /// <param name="right">The Right value in CT/DICOM units.</param>
    public delegate void WindowCenterChanged(int left, int center, int right);
}
