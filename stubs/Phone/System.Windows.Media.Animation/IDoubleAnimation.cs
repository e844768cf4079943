// Part of the Storyboard stand-in (not a Silverlight type): the value of a double animation at a local time in milliseconds.
namespace System.Windows.Media.Animation
{
    internal interface IDoubleAnimation
    {
        double ValueAt(double milliseconds, double baseValue);
    }
}
