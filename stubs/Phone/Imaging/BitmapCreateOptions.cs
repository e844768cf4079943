// Stand-in for System.Windows.Media.Imaging.BitmapCreateOptions: when a BitmapImage decodes (the stand-in always decodes at once).
using System;

namespace System.Windows.Media.Imaging
{
    [Flags]
    public enum BitmapCreateOptions
    {
        None = 0,
        DelayCreation = 2,
        IgnoreImageCache = 8,
        BackgroundCreation = 16
    }
}
