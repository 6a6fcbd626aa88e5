namespace scans
{
    /// <summary>
    /// This is ALL the news that's fit to print as a notification that the Threshold has been changed.
    /// </summary>
    /// <param name="threshold">The new Threshold in real DICOM/CT Units</param>
    public delegate void ThresholdChanged(int threshold);
}
