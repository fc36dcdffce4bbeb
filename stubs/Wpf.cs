// Stand-in for the few WPF types NinjaTrader 8 hands to scripts; not WPF's code, written from what the scripts call.
namespace System.Windows
{
    public struct Point { }
}

namespace System.Windows.Media
{
    // A solid colour as 0xAARRGGBB.
    public record Brush(uint Argb)
    {
        /// <summary>
        /// Equal by colour here; WPF brushes compare by reference.
        /// </summary>
        public override string ToString() => "#" + Argb.ToString("X8");
    }

    public static class Brushes
    {
        public static readonly Brush White = new(0xFFFFFFFF), Gray = new(0xFF808080), Maroon = new(0xFF800000),
            Gold = new(0xFFFFD700), Black = new(0xFF000000), Yellow = new(0xFFFFFF00);
    }
}

namespace System.Windows.Media.TextFormatting
{
    public static class Placeholder { }
}
