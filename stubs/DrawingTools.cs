// Stand-in for NinjaTrader 8's drawing tools and the chart's list of drawings; not NinjaTrader's code, written from what the scripts call.
using System.Collections;
using System.Collections.Generic;
using System.Windows.Media;
using NinjaTrader.Gui;
using NinjaTrader.NinjaScript.Indicators;

namespace NinjaTrader.NinjaScript.DrawingTools
{
    // BarsAgo counts from the bar the drawing was made on; a negative value lies to its right.
    public class ChartAnchor
    {
        public int DrawnOnBar { get; init; }
        public int BarsAgo { get; set; }
        public double Price { get; set; }
        public int Bar => DrawnOnBar - BarsAgo;
    }

    public abstract class DrawingTool
    {
        public string Tag { get; init; }
        public bool IsLocked { get; set; } = true;
    }

    public class Rectangle : DrawingTool
    {
        public ChartAnchor StartAnchor { get; init; }
        public ChartAnchor EndAnchor { get; init; }
        public Stroke OutlineStroke { get; set; }
        public Brush AreaBrush { get; set; }
        public int AreaOpacity { get; set; }
    }

    public class Diamond : DrawingTool
    {
        public ChartAnchor Anchor { get; init; }
        public Brush Brush { get; set; }
    }

    public class PriceLevel { }

    // The chart's drawings by tag; Remove is what a user does on the chart.
    public class DrawObjectCollection : IEnumerable<DrawingTool>
    {
        private readonly Dictionary<string, DrawingTool> drawings = new();
        public DrawingTool this[string tag] => drawings.GetValueOrDefault(tag);
        public bool Remove(string tag) => drawings.Remove(tag);
        public IEnumerator<DrawingTool> GetEnumerator() => drawings.Values.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        internal T Add<T>(T drawing) where T : DrawingTool
        {
            drawings[drawing.Tag] = drawing;
            return drawing;
        }
    }

    public static class Draw
    {
        /// <summary>
        /// isAutoScale is ignored here, whereas in NinjaTrader it decides whether the drawing is
        /// included when the chart autoscales its price axis.
        /// </summary>
        public static Rectangle Rectangle(Indicator owner, string tag, bool isAutoScale, int startBarsAgo, double startY, int endBarsAgo, double endY, Brush brush, Brush areaBrush, int areaOpacity)
            => owner.DrawObjects.Add(new Rectangle
            {
                Tag = tag,
                StartAnchor = Anchor(owner, startBarsAgo, startY),
                EndAnchor = Anchor(owner, endBarsAgo, endY),
                OutlineStroke = new Stroke(brush, 1),
                AreaBrush = areaBrush,
                AreaOpacity = areaOpacity,
            });

        public static Diamond Diamond(Indicator owner, string tag, bool isAutoScale, int barsAgo, double y, Brush brush)
            => owner.DrawObjects.Add(new Diamond { Tag = tag, Anchor = Anchor(owner, barsAgo, y), Brush = brush });

        private static ChartAnchor Anchor(Indicator owner, int barsAgo, double price)
            => new ChartAnchor { DrawnOnBar = owner.CurrentBar, BarsAgo = barsAgo, Price = price };
    }
}
