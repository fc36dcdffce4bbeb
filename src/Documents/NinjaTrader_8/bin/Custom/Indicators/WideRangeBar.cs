/*
 * Marks wide range bars, whose body is at least as large as each of the three bodies before it,
 * with an optional diamond. It also boxes the price gap a wide range bar leaves between the bar
 * before it and the bar after it. OnBarUpdate runs once per closed bar. It first updates the boxes
 * already drawn, then checks whether the previous bar was a wide range bar whose next bar confirms
 * a gap, and finally tests the current bar. lastWRBBar carries that last test into the next call,
 * and the rectangles list keeps each open box's tag, direction and offset between calls.
 */
#region Using declarations
using NinjaTrader.Cbi;
using NinjaTrader.Data;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Chart;

using NinjaTrader.NinjaScript;
using NinjaTrader.Core.FloatingPoint;
using NinjaTrader.NinjaScript.DrawingTools;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows.Media;
using System.Xml.Serialization;
#endregion

//This namespace holds Indicators in this folder and is required. Do not change it. 
namespace NinjaTrader.NinjaScript.Indicators
{
    public class WideRangeBar : Indicator
    {
		
		/// <summary>
		/// Holds one entry per gap box drawn; entries are never removed, and filled ones are
		/// dropped by the filter in OnBarUpdate.
		/// </summary>
		private List<MyRectangle> rectangles = new List<MyRectangle>();
		/// <summary>
		/// Holds the bar index of the most recent wide range bar; it starts at 0 and is only
		/// compared one bar later to decide whether to look for a gap.
		/// </summary>
		private int lastWRBBar;
		
        protected override void OnStateChange()
        {
            if (State == State.SetDefaults)
            {
                Description									= @"Enter the description for your new custom Indicator here.";
                Name										= "WideRangeBar";
                // On bar close, index 0 is a finished bar, so each bar is evaluated exactly once.
                Calculate									= Calculate.OnBarClose;
                IsOverlay									= true;
                DisplayInDataBox							= true;
                DrawOnPricePanel							= true;
                DrawHorizontalGridLines						= true;
                DrawVerticalGridLines						= true;
                PaintPriceMarkers							= true;
                ScaleJustification							= NinjaTrader.Gui.Chart.ScaleJustification.Right;
                IsSuspendedWhileInactive					= true;
				
				BoxFillColorLong							= Brushes.White;
				BoxOutlineColorLong							= Brushes.Gray;
				BoxFillColorShort							= Brushes.Maroon;
				BoxOutlineColorShort						= Brushes.Gray;
				WRBDotColor									= Brushes.Gold;
				BoxColorOpacity								= 20;
				SecondsToReArm								= 10;
				BoxOutlineSize								= 1.0f;
				LockGap										= true;
				ShowZones									= true;
            }
            else if (State == State.Configure)
            {
            }
        }

        protected override void OnBarUpdate()
        {
			// Open[3] and Close[3] are read below, so at least four bars must exist; the guard
			// waits until index 10.
			if(CurrentBar < 10) return;
			
			// These stay 0 when open equals close, so such a bar only counts as wide when the
			// three prior bodies are also 0.
			double candleToCheck = 0;
			double barRange		= 0;
			double barMiddle	= 0;
						
			if(IsRedBar(0))
			{		
				candleToCheck	= Open[0] - Close[0];
				barRange		= High[0] - Low[0];
				// Both branches compute the high-low midpoint, e.g. high 106 and low 99 give
				// 102.5, where the diamond is drawn.
				barMiddle		= Low[0] + (barRange / 2);
			}
			
			if(IsGreenBar(0))
			{	
				candleToCheck	= Close[0] - Open[0];
				barRange		= High[0] - Low[0];
				barMiddle		= High[0] - (barRange / 2);
			}
			
			// These are the absolute bodies of the three previous bars, compared with the current
			// body at the end.
			double candle1 = Math.Abs(Open[1] - Close[1]);
			double candle2 = Math.Abs(Open[2] - Close[2]);
			double candle3 = Math.Abs(Open[3] - Close[3]);
			
			
			// Runs before any new box is added, so a box is first tested on the bar after it was
			// drawn.
			foreach(var x in rectangles.Where(x => !x.filled))
			{
				// Entries whose drawing is gone or is not a rectangle are skipped but not marked
				// filled.
				if(DrawObjects[x.name] == null)	continue;
				if(!(DrawObjects[x.name] is Rectangle)) continue;
				
				var rect = DrawObjects[x.name] as Rectangle;
				
				if(x.type.Equals("Red"))
				{
					// A red box's start price is Low[2] from its creation bar, its upper edge; a
					// high above it marks the gap filled.
					if(High[0] > rect.StartAnchor.Price)
					{
						x.filled = true;
						if(AlertOnGapFilled)
						{
							Alert("Gap", NinjaTrader.NinjaScript.Priority.High, "Gap Filled", SoundGapFilled, SecondsToReArm, Brushes.Black, Brushes.Yellow);
						}
						continue;
					}
					else x.barsAgo = x.barsAgo - 1;
					
					rect.EndAnchor.BarsAgo = x.barsAgo;
				}
				
				if(x.type.Equals("Green"))
				{	
					// A green box's start price is High[2], its lower edge; a low beneath it marks
					// the gap filled.
					if(Low[0] < rect.StartAnchor.Price)
					{
						x.filled = true;
						if(AlertOnGapFilled)
						{
							Alert("Gap", NinjaTrader.NinjaScript.Priority.High, "Gap Filled", SoundGapFilled, SecondsToReArm, Brushes.Black, Brushes.Yellow);
						}
						continue;
					}
					else x.barsAgo = x.barsAgo - 1;
					
					rect.EndAnchor.BarsAgo = x.barsAgo;
				}
			}
				
			
			
			if(ShowZones)
			{
				// This is true only on the bar right after a wide range bar, so index 1 is that
				// bar and index 2 the bar before it.
				if((CurrentBars[0] - 1 == lastWRBBar))
				{

					if(IsRedBar(1))
					{
						// A gap exists when the current high does not reach the low two bars back,
						// e.g. Low[2] 99 and High[0] 98 give a box from 99 down to 98.
						if(High[0] <= Low[2])
						{
							// The box spans from the wide range bar, 1 bar ago, to one bar past
							// the current bar (-1); the tag contains the bar index, so each gap
							// gets its own drawing.
							Rectangle rect = Draw.Rectangle(this, CurrentBars[0].ToString() + "WRB", false, 1, Low[2], -1, High[0], BoxOutlineColorShort, BoxFillColorShort, BoxColorOpacity);
							MyRectangle myRectangle		= new MyRectangle();
							myRectangle.name				= CurrentBars[0].ToString() + "WRB";
							myRectangle.filled			= false;
							myRectangle.type				= "Red";
							myRectangle.barsAgo			= -1;

							rectangles.Add(myRectangle);
							
							if(!LockGap) rect.IsLocked = false;
							// Rebuilds the stroke with the chosen width while keeping its existing
							// brush.
							rect.OutlineStroke = new NinjaTrader.Gui.Stroke(rect.OutlineStroke.Brush, BoxOutlineSize);
							if(AlertOnGapCreated)
							{
								Alert("Gap", NinjaTrader.NinjaScript.Priority.High, "Gap Created", SoundGapCreated, SecondsToReArm, Brushes.Black, Brushes.Yellow);
							}
						}
					}
					if(IsGreenBar(1))
					{
						// Mirrors the red case: the current low must stay at or above the high two
						// bars back, and the box runs from High[2] up to Low[0].
						if(Low[0] >= High[2])
						{
							Rectangle rect = Draw.Rectangle(this, CurrentBars[0].ToString() + "WRB", false, 1, High[2], -1, Low[0], BoxOutlineColorLong, BoxFillColorLong, BoxColorOpacity);
							MyRectangle myRectangle		= new MyRectangle();
							myRectangle.name				= CurrentBars[0].ToString() + "WRB";
							myRectangle.filled			= false;
							myRectangle.type				= "Green";
							myRectangle.barsAgo			= -1;

							rectangles.Add(myRectangle);
							
							if(!LockGap) rect.IsLocked = false;
							rect.OutlineStroke = new NinjaTrader.Gui.Stroke(rect.OutlineStroke.Brush, BoxOutlineSize); 
							if(AlertOnGapCreated)
							{
								Alert("Gap", NinjaTrader.NinjaScript.Priority.High, "Gap Created", SoundGapCreated, SecondsToReArm, Brushes.Black, Brushes.Yellow);
							}
						}
					}

				}
			}
			
			// Tests for a wide range bar: the current body must be at least each prior body, so 5
			// against 2, 3 and 4 passes, and ties pass too.
			if((candleToCheck >= candle1) && (candleToCheck >= candle2) && (candleToCheck >= candle3))
			{
				if(ShowWRBDiamond)
				{
					Draw.Diamond(this, CurrentBars[0].ToString() + "Diamond", true, 0, barMiddle, WRBDotColor);
				}
				// Set whether or not the diamond is shown, so the next bar still looks for a gap.
				lastWRBBar = CurrentBars[0];
			}
        }
		
		/// <summary>
		/// The comparison is strict, so a bar whose close equals its open is neither green nor red.
		/// </summary>
		public bool IsGreenBar(int barsAgo)
		{
			if(Close[barsAgo] > Open[barsAgo]) return true;
			return false;
		}
		
		public bool IsRedBar(int barsAgo)
		{
			if(Close[barsAgo] < Open[barsAgo]) return true;
			return false;
		}
		
		
			/// <summary>
			/// Tracks one gap box: name is the drawing tag, type is "Red" or "Green", and barsAgo
			/// is the end-anchor offset last written.
			/// </summary>
			private class MyRectangle
			{
				public string name { get; set; }
				public bool filled { get; set; }
				public string type { get; set; }
				public int barsAgo { get; set; }
			}
		

        #region Properties
		
		[XmlIgnore]							// This is for the colorpicker in the UI
		[Display(Name="Box Fill Color - Long", Order=1, GroupName="Parameters")]
		public Brush BoxFillColorLong
		{ get; set; }

		[Browsable(false)]					// Need this additional browsable so that the colorpicker doesn't break tabbing out of the indicator dialog
		public string BoxFillColorLongSerializable
		{
			get { return Serialize.BrushToString(BoxFillColorLong); }
			set { BoxFillColorLong = Serialize.StringToBrush(value); }
		}
		
		[XmlIgnore]
		[Display(Name="Box Outline Color - Long", Order=2, GroupName="Parameters")]
		public Brush BoxOutlineColorLong
		{ get; set; }

		[Browsable(false)]
		public string BoxOutlineColorLongSerializable
		{
			get { return Serialize.BrushToString(BoxOutlineColorLong); }
			set { BoxOutlineColorLong = Serialize.StringToBrush(value); }
		}
		
		[XmlIgnore]
		[Display(Name="Box Fill Color - Short", Order=3, GroupName="Parameters")]
		public Brush BoxFillColorShort
		{ get; set; }

		[Browsable(false)]
		public string BoxFillColorShortSerializable
		{
			get { return Serialize.BrushToString(BoxFillColorShort); }
			set { BoxFillColorShort = Serialize.StringToBrush(value); }
		}
		
		[XmlIgnore]
		[Display(Name="Box Outline Color - Short", Order=4, GroupName="Parameters")]
		public Brush BoxOutlineColorShort
		{ get; set; }

		[Browsable(false)]
		public string BoxOutlineColorShortSerializable
		{
			get { return Serialize.BrushToString(BoxOutlineColorShort); }
			set { BoxOutlineColorShort = Serialize.StringToBrush(value); }
		}
		
		[XmlIgnore]
		[Display(Name="WRB Diamond Color", Order=5, GroupName="Parameters")]
		public Brush WRBDotColor
		{ get; set; }

		[Browsable(false)]
		public string WRBDotColorSerializable
		{
			get { return Serialize.BrushToString(WRBDotColor); }
			set { WRBDotColor = Serialize.StringToBrush(value); }
		}

		/// <summary>
		/// Passed to Draw.Rectangle as the fill opacity of each new box.
		/// </summary>
		[Display(Name="Box Fill Opacity", Order=6, GroupName="Parameters")]
		[NinjaScriptProperty]
		public int BoxColorOpacity
		{ get; set; }

		
		[Display(Name="Show WRB Diamond", Order=8, GroupName="Parameters")]
		[NinjaScriptProperty]
		public bool ShowWRBDiamond
		{ get; set; }
		
		[Display(Name="Alert - Gap Created", Order=9, GroupName="Parameters")]
		[NinjaScriptProperty]
		public bool AlertOnGapCreated
		{ get; set; }
		
		[Display(Name="Alert - Gap Filled", Order=10, GroupName="Parameters")]
		[NinjaScriptProperty]
		public bool AlertOnGapFilled
		{ get; set; }
		
		/// <summary>
		/// This wav file is played by the gap-created alert; the gap-filled alert uses
		/// SoundGapFilled.
		/// </summary>
		[Display(Name="Sound - Gap Created", Order=11, GroupName="Parameters")]
		[PropertyEditor("NinjaTrader.Gui.Tools.FilePathPicker", Filter="Wav Files (*.wav)|*.wav")]
		public string SoundGapCreated
		{ get; set; }
		
		[Display(Name="Sound - Gap Filled", Order=12, GroupName="Parameters")]
		[PropertyEditor("NinjaTrader.Gui.Tools.FilePathPicker", Filter="Wav Files (*.wav)|*.wav")]
		public string SoundGapFilled
		{ get; set; }

		/// <summary>
		/// Passed as the re-arm delay to every Alert call in this indicator.
		/// </summary>
		[Range(1, int.MaxValue), NinjaScriptProperty]
		[Display(Name = "Seconds - Re-Arm", Description="Number of seconds before re-arming alert", Order = 16, GroupName = "Parameters")]
		public int SecondsToReArm
		{ get; set; }
		
		/// <summary>
		/// Becomes the outline width of each new box; Range rejects values below 1.
		/// </summary>
		[Range(1, int.MaxValue), NinjaScriptProperty]
		[Display(Name="Box Outline Size", Description="Box Outline Size", Order=17, GroupName="Parameters")]
		public float BoxOutlineSize
		{get; set;}
		
		/// <summary>
		/// When false, each new box is unlocked right after it is drawn.
		/// </summary>
		[Display(Name="Lock Gap", Order=18, GroupName="Parameters")]
		[NinjaScriptProperty]
		public bool LockGap
		{ get; set; }
		
		/// <summary>
		/// Gates only the creation of new boxes; boxes already listed are still tracked and
		/// extended when it is false.
		/// </summary>
		[Display(Name="Show Zones", Order=19, GroupName="Parameters")]
		[NinjaScriptProperty]
		public bool ShowZones
		{ get; set; }
		#endregion
    }
}
