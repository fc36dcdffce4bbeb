/*
 * Defines five text placements, whose displayed names come from a resource-based enum converter.
 */
#region Using declarations
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

#endregion


namespace NinjaTrader.NinjaScript.DrawingTools
{
	[TypeConverter("NinjaTrader.Custom.ResourceEnumConverter")]
	public enum TextPosition { BottomLeft, BottomRight, Center, TopLeft, TopRight }
}
