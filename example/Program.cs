// Does the chart's part that NinjaTrader 8 plays for WideRangeBar: loads it with defaults, applies settings as
// Name=Value (colours as #AARRGGBB through their ...Serializable properties), hands it each closed bar of a CSV
// (open,high,low,close, oldest first), then prints its drawings and alerts.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Media;
using NinjaTrader.NinjaScript;
using NinjaTrader.NinjaScript.DrawingTools;
using NinjaTrader.NinjaScript.Indicators;

// Parsing the CSV and the settings, and printing prices, must not follow the machine's locale,
// where a decimal comma would break double.Parse.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
var indicator = new WideRangeBar();
indicator.SetState(State.SetDefaults);
// The split stops at two parts, so a value may itself contain '='.
foreach (var setting in args.Skip(1).Select(a => a.Split('=', 2)))
{
    var property = typeof(WideRangeBar).GetProperty(setting[0]);
    // Convert.ChangeType cannot make a Brush from text, so colours go through the string property,
    // which takes #AARRGGBB.
    if (property.PropertyType == typeof(Brush)) property = typeof(WideRangeBar).GetProperty(setting[0] + "Serializable");
    property.SetValue(indicator, Convert.ChangeType(setting[1], property.PropertyType));
}
indicator.SetState(State.Configure);
// Skip(1) drops the header row.
foreach (var bar in File.ReadLines(args[0]).Skip(1).Select(l => l.Split(',').Select(double.Parse).ToArray()))
    indicator.AddBar(bar[0], bar[1], bar[2], bar[3]);

string Anchor(ChartAnchor a) => $"bar {a.Bar} @ {a.Price:0.#####}";
foreach (var drawing in indicator.DrawObjects)
{
    var locked = drawing.IsLocked ? "locked" : "unlocked";
    if (drawing is Rectangle r)
        Console.WriteLine($"Rectangle {r.Tag}: {Anchor(r.StartAnchor)} to {Anchor(r.EndAnchor)}, outline {r.OutlineStroke.Brush} width {r.OutlineStroke.Width}, fill {r.AreaBrush} opacity {r.AreaOpacity}, {locked}");
    else if (drawing is Diamond d)
        Console.WriteLine($"Diamond {d.Tag}: {Anchor(d.Anchor)}, {d.Brush}, {locked}");
}
foreach (var a in indicator.Alerts)
    Console.WriteLine($"Alert at bar {a.Bar}: {a.Id} {a.Priority} \"{a.Message}\" sound '{a.SoundFile}' re-arm {a.ReArmSeconds} s");
