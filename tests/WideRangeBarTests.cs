/*
 * Checks WideRangeBar by driving it through the stub host as a chart would. Run sets defaults,
 * applies the test's settings, configures, and then feeds ten flat bars and the case's bars
 * through AddBar. Most tests then read back drawings by tag and the recorded alerts. In this data
 * a zone's tag carries the bar that shows the gap (11WRB), and a diamond's tag carries the wide
 * bar itself (10Diamond).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using NinjaTrader.NinjaScript;
using NinjaTrader.NinjaScript.DrawingTools;
using NinjaTrader.NinjaScript.Indicators;
using Xunit;

// WideRangeBar driven as a chart drives it: defaults, settings, configure, then closed bars (open, high, low, close).
// Ten flat bars (body 0.5, low 99, high 101) come first, so the bar handed in first is bar 10.
public class WideRangeBarTests
{
    /// <summary>
    /// Its low of 99 and high of 101 are the far edges of every gap here. A Red gap runs from 99
    /// down to the next bar's high of 96.2 and is filled once a high reaches 99. A Green gap runs
    /// from 101 up to the next bar's low of 102 and is filled once a low reaches 101.
    /// </summary>
    static readonly double[] Flat = { 100, 101, 99, 100.5 };
    // Per kind: the WRB, the next bar leaving a gap, a bar that leaves it open, a bar that fills it, one more bar.
    static readonly Dictionary<string, double[][]> Bars = new()
    {
        ["Red"] = new[] { new[] { 100.5, 100.6, 95, 95.4 }, new[] { 95.4, 96.2, 94.3, 95 }, new[] { 95, 97, 94.6, 96.4 }, new[] { 96.4, 99.5, 96, 98.5 }, new[] { 98.5, 99, 98, 98.7 } },
        ["Green"] = new[] { new[] { 100.5, 106, 100.4, 105.8 }, new[] { 105.8, 106.5, 102, 106.2 }, new[] { 106.2, 107, 103, 106.5 }, new[] { 106.5, 106.8, 100.5, 101.5 }, new[] { 101.5, 102, 101, 101.8 } },
    };

    /// <summary>
    /// Settings go in between SetDefaults and Configure, the order a chart uses, so the defaults
    /// don't overwrite them. A flatBars of 10 puts the first case bar at bar 10.
    /// </summary>
    static WideRangeBar Run(Action<WideRangeBar> settings, IEnumerable<double[]> bars, int flatBars = 10)
    {
        var indicator = new WideRangeBar();
        indicator.SetState(State.SetDefaults);
        settings(indicator);
        indicator.SetState(State.Configure);
        Feed(indicator, Enumerable.Repeat(Flat, flatBars).Concat(bars));
        return indicator;
    }

    /// <summary>
    /// Also used on its own to carry on a run after the chart has been changed part way, as in
    /// SkipsZoneRemovedFromChart.
    /// </summary>
    static void Feed(WideRangeBar indicator, IEnumerable<double[]> bars)
    {
        foreach (var b in bars) indicator.AddBar(b[0], b[1], b[2], b[3]);
    }

    [Fact]
    public void LoadsWithDefaults()
    {
        // No bars are fed, so only the two state changes run.
        var w = Run(_ => { }, new double[0][]);
        Assert.Equal(("WideRangeBar", true, Calculate.OnBarClose), (w.Name, w.IsOverlay, w.Calculate));
        Assert.Equal(new[] { Brushes.White, Brushes.Gray, Brushes.Maroon, Brushes.Gray, Brushes.Gold },
            new[] { w.BoxFillColorLong, w.BoxOutlineColorLong, w.BoxFillColorShort, w.BoxOutlineColorShort, w.WRBDotColor });
        Assert.Equal((20, 10, 1f, true, true), (w.BoxColorOpacity, w.SecondsToReArm, w.BoxOutlineSize, w.LockGap, w.ShowZones));
    }

    [Fact]
    public void MarksWideRangeBarsWithDiamondWhenOn()
    {
        var w = Run(s => s.ShowWRBDiamond = true, Bars["Red"].Take(2));
        var diamond = Assert.IsType<Diamond>(w.DrawObjects["10Diamond"]);
        Assert.Equal((10, Brushes.Gold), (diamond.Anchor.Bar, diamond.Brush));
        // 97.8 is the midpoint of the wide bar's high of 100.6 and low of 95; the midpoint of its
        // body would be 97.95.
        Assert.Equal(97.8, diamond.Anchor.Price, 6);
        // Bar 11 has a body of only 0.4, so it gets no diamond.
        Assert.Null(w.DrawObjects["11Diamond"]);

        // The diamond is off by default, and with only the wide bar fed there is no following bar
        // to form a gap, so nothing is drawn.
        Assert.Empty(Run(_ => { }, Bars["Red"].Take(1)).DrawObjects);
    }

    [Fact]
    public void ShortChartDrawsAndAlertsNothing()
    {
        // With nine flat bars the wide bar lands on bar 9, and the indicator draws and alerts
        // nothing for it.
        var w = Run(s => s.ShowWRBDiamond = s.AlertOnGapCreated = true, Bars["Red"].Take(1), flatBars: 9);
        Assert.Empty(w.DrawObjects);
        Assert.Empty(w.Alerts);
    }

    [Theory]
    [InlineData("Red", 99, 96.2, "#FF000000", "#FF800000")]
    [InlineData("Green", 101, 102, "#FFFFFF00", "#FFFFFFFF")]
    public void DrawsGapZoneInItsColours(string kind, double start, double end, string outline, string fill)
    {
        var w = Run(s =>
        {
            (s.BoxOutlineColorShort, s.BoxOutlineColorLong) = (Brushes.Black, Brushes.Yellow);
            (s.BoxOutlineSize, s.BoxColorOpacity, s.AlertOnGapCreated, s.SoundGapCreated) = (2, 35, true, "created.wav");
        }, Bars[kind].Take(2));
        // The zone starts on the wide bar and ends one bar right of bar 11. Red's 99 is bar 9's
        // low and 96.2 is bar 11's high; Green's 101 is bar 9's high and 102 is bar 11's low.
        var zone = Assert.IsType<Rectangle>(w.DrawObjects["11WRB"]);
        Assert.Equal((10, start, 12, end), (zone.StartAnchor.Bar, zone.StartAnchor.Price, zone.EndAnchor.Bar, zone.EndAnchor.Price));
        // A Red gap takes the Short outline and a Green gap the Long one. The fills keep their
        // defaults (Maroon, White) because only the outlines were set.
        Assert.Equal((outline, 2f, fill, 35, true), (zone.OutlineStroke.Brush.ToString(), zone.OutlineStroke.Width, zone.AreaBrush.ToString(), zone.AreaOpacity, zone.IsLocked));
        var alert = Assert.Single(w.Alerts);
        // ReArmSeconds comes from the default SecondsToReArm of 10.
        Assert.Equal((11, "Gap Created", "created.wav", 10), (alert.Bar, alert.Message, alert.SoundFile, alert.ReArmSeconds));
    }

    [Fact]
    public void LockGapOffLeavesZoneUnlocked()
    {
        Assert.False(Run(s => s.LockGap = false, Bars["Red"].Take(2)).DrawObjects["11WRB"].IsLocked);
    }

    [Theory]
    [InlineData("Red", 99.5, true)]
    [InlineData("Green", 100.9, true)]
    [InlineData("Red", 96.2, false)]
    public void DrawsNoZoneWithoutGapOrWhenZonesOff(string kind, double edge, bool showZones)
    {
        var bars = Bars[kind].Take(2).ToArray();
        // Bars is static and shared by all tests, so the bar is copied before it is edited.
        bars[1] = (double[])bars[1].Clone();
        // Index 1 is the high and index 2 the low. A Red high of 99.5 reaches bar 9's low of 99,
        // and a Green low of 100.9 drops below bar 9's high of 101, so neither leaves a gap.
        bars[1][kind == "Red" ? 1 : 2] = edge;
        // The third case keeps the gap but turns zones off, which also stops the creation alert.
        var w = Run(s => (s.ShowZones, s.AlertOnGapCreated) = (showZones, true), bars);
        Assert.Empty(w.DrawObjects.OfType<Rectangle>());
        Assert.Empty(w.Alerts);
    }

    [Theory]
    [InlineData("Red")]
    [InlineData("Green")]
    public void ExtendsOpenZoneUntilFilled(string kind)
    {
        var w = Run(s => (s.AlertOnGapFilled, s.SoundGapFilled) = (true, "filled.wav"), Bars[kind]);
        var zone = (Rectangle)w.DrawObjects["11WRB"];
        // Bar 12 leaves the gap open, so the zone grows. Bar 13 fills it (a Red high of 99.5, a
        // Green low of 100.5), and the end stays at 13 after bar 14.
        Assert.Equal((10, 13), (zone.StartAnchor.Bar, zone.EndAnchor.Bar));
        // Only the fill alert appears, because AlertOnGapCreated stays off by default.
        var alert = Assert.Single(w.Alerts);
        Assert.Equal((13, "Gap Filled", "filled.wav"), (alert.Bar, alert.Message, alert.SoundFile));
    }

    [Fact]
    public void RaisesNoAlertsWhenOff()
    {
        var w = Run(_ => { }, Bars["Red"]);
        Assert.NotNull(w.DrawObjects["11WRB"]);
        Assert.Empty(w.Alerts);
    }

    [Fact]
    public void SkipsZoneRemovedFromChart()
    {
        var w = Run(s => s.AlertOnGapFilled = true, Bars["Red"].Take(2));
        // Removing the tag stands for a user deleting the zone. The later bars, including the fill
        // at bar 13, then raise no fill alert.
        w.DrawObjects.Remove("11WRB");
        Feed(w, Bars["Red"].Skip(2));
        Assert.Empty(w.Alerts);
    }

    [Fact]
    public void KeepsColoursAsStrings()
    {
        var w = Run(_ => { }, new double[0][]);
        Assert.Equal("#FFFFD700", w.WRBDotColorSerializable);
        foreach (var name in new[] { "BoxFillColorLong", "BoxOutlineColorLong", "BoxFillColorShort", "BoxOutlineColorShort", "WRBDotColor" })
        {
            // Each colour property is set through its Serializable string, as Program does; the
            // 0x80 alpha survives the round trip.
            typeof(WideRangeBar).GetProperty(name + "Serializable").SetValue(w, "#80123456");
            Assert.Equal(new Brush(0x80123456), typeof(WideRangeBar).GetProperty(name).GetValue(w));
        }
    }
}
