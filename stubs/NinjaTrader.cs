// Stand-in for NinjaTrader 8, the host that loads bin/Custom; not NinjaTrader's code, written from what the scripts call.
// The host's part (SetState, AddBar, Alerts) is what a chart does, for the example and the tests.
using System;
using System.Collections.Generic;
using System.Windows.Media;
using NinjaTrader.Data;
using NinjaTrader.Gui.Chart;
using NinjaTrader.NinjaScript.DrawingTools;

namespace NinjaTrader.Cbi { public static class Placeholder { } }
namespace NinjaTrader.Core.FloatingPoint { public static class Placeholder { } }

namespace NinjaTrader.Data
{
    // Closed bars' values, indexed by bars ago (0 = the bar being closed).
    public class PriceSeries
    {
        private readonly List<double> values = new();
        public double this[int barsAgo] => values[values.Count - 1 - barsAgo];
        internal int Count => values.Count;
        internal void Add(double value) => values.Add(value);
    }
}

namespace NinjaTrader.Gui
{
    public record Stroke(Brush Brush, float Width);

    public static class Serialize
    {
        public static string BrushToString(Brush brush) => brush.ToString();
        public static Brush StringToBrush(string value) => new(Convert.ToUInt32(value.TrimStart('#'), 16));
    }

    public class PropertyEditorAttribute(string editor) : Attribute
    {
        public string Editor { get; } = editor;
        public string Filter { get; set; }
    }
}

namespace NinjaTrader.Gui.Chart
{
    public enum ScaleJustification { Right }
}

namespace NinjaTrader.NinjaScript
{
    /// <summary>
    /// Only two states exist here. NinjaTrader also moves a script through DataLoaded, Historical,
    /// Realtime and Terminated, which this stub never reaches.
    /// </summary>
    public enum State { SetDefaults, Configure }
    public enum Calculate { OnBarClose }
    public enum Priority { High }

    public class NinjaScriptPropertyAttribute : Attribute { }

    public record AlertEvent(int Bar, string Id, Priority Priority, string Message, string SoundFile, int ReArmSeconds, Brush BackBrush, Brush ForeBrush);
}

namespace NinjaTrader.NinjaScript.Indicators
{
    public abstract class Indicator
    {
        public State State { get; private set; }
        public string Description { get; set; }
        public string Name { get; set; }
        public Calculate Calculate { get; set; }
        public bool IsOverlay { get; set; }
        public bool DisplayInDataBox { get; set; }
        public bool DrawOnPricePanel { get; set; }
        public bool DrawHorizontalGridLines { get; set; }
        public bool DrawVerticalGridLines { get; set; }
        public bool PaintPriceMarkers { get; set; }
        public ScaleJustification ScaleJustification { get; set; }
        public bool IsSuspendedWhileInactive { get; set; }

        public PriceSeries Open { get; } = new();
        public PriceSeries High { get; } = new();
        public PriceSeries Low { get; } = new();
        public PriceSeries Close { get; } = new();
        public int CurrentBar => Close.Count - 1;
        public int[] CurrentBars => new[] { CurrentBar };
        public DrawObjectCollection DrawObjects { get; } = new();
        public List<AlertEvent> Alerts { get; } = new();

        protected abstract void OnStateChange();
        protected abstract void OnBarUpdate();

        /// <summary>
        /// Every call is recorded against the current bar. Unlike NinjaTrader, the stub does not
        /// hold back a repeat of the same id within reArmSeconds.
        /// </summary>
        public void Alert(string id, Priority priority, string message, string soundFile, int reArmSeconds, Brush backBrush, Brush foreBrush)
            => Alerts.Add(new AlertEvent(CurrentBar, id, priority, message, soundFile, reArmSeconds, backBrush, foreBrush));

        // The host's part: move the script to a state, hand it one closed bar.
        public void SetState(State state)
        {
            State = state;
            OnStateChange();
        }

        public void AddBar(double open, double high, double low, double close)
        {
            Open.Add(open);
            High.Add(high);
            Low.Add(low);
            Close.Add(close);
            OnBarUpdate();
        }
    }
}
