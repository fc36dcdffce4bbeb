/*
 * TrendLevel derives from PriceLevel and adds nothing, so it behaves exactly like PriceLevel while
 * being a separate type that can be selected by name.
 */
#region Using declarations
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;
using NinjaTrader.Cbi;
using NinjaTrader.Data;
using NinjaTrader.Core.FloatingPoint;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Chart;
using SharpDX;
using SharpDX.Direct2D1;
using Brush = System.Windows.Media.Brush;
using Point = System.Windows.Point;
#endregion
namespace NinjaTrader.NinjaScript.DrawingTools
{
	public class TrendLevel : PriceLevel	{	}	
}
