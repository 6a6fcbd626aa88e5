using System;

namespace CheckedImage
{
    /// <summary>
    /// This is ALL the news that's fit to print as an event on the image checking delegation.
    /// </summary>
    /// <param name="index">Index, specifiys the Image index which has had its status changed. Will be 0 typically on standard Images.</param>
    /// <param name="status">Status, can have 2 states. True mean's it's good, False it's bad.</param>
    public delegate void ImageStatusChanged(int index, bool status);

    /// <summary>
    /// This is ALL the news that's fit to print as an event on the image status checking delegation.
    /// </summary>
    /// <param name="who">Who, is the pointer back to the object that called the event. Allow's one to build a notification chain.</param>
    /// <param name="status">Status, can have 2 states. True mean's it's good, False it's bad.</param>
    public delegate void StatusChanged(ImageCheck who, bool status);
}
