/*
 * Colours each price bar by how heavy its volume is and can mark heavy bars with an ellipse, short
 * lines and a sound. OnBarUpdate does all of this. It first sets the candle outline, then may
 * start an activation window at the market-open minute, then averages fifteen volumes. It then
 * raises the bar brush through five tiers. The tiers are either multiples of that average or fixed
 * counts, chosen by Percentage. Two fields carry state between bars: nOATIME holds the activation
 * time, and nPaintCount keeps the ellipse and the sound to once per bar. The ATR(4) that gates the
 * lines is created in DataLoaded.
 */
#region Using declarations
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Xml.Serialization;

using NinjaTrader.Cbi;
using NinjaTrader.Custom;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Chart;
using NinjaTrader.Gui.Tools;
using NinjaTrader.NinjaScript.DrawingTools;
using System.Windows.Media;
using System.Windows;
#endregion

//This namespace holds Indicators in this folder and is required. Do not change it. 
namespace NinjaTrader.NinjaScript.Indicators.OBVIVAN
{
	[CategoryOrder("Template", 			1)]
	public class PelreVan : Indicator
	{
		/// <summary>
		/// Created in DataLoaded with period 4. The alert lines are drawn only while its value is
		/// at least 3.
		/// </summary>
		private ATR SATR;

		private int 			nPaintCount;
		/// <summary>
		/// Activation time stored as an OLE Automation date. It starts at 0, so until the first
		/// market-open bar sets it, any ordinary chart time is later than it and ellipses are
		/// allowed.
		/// </summary>
		private double nOATIME;
		private bool bDisplayCandleWick;
		private bool bDisplayHighVolumeAlert;
		private bool bDisplayHighVolumeAlertLines;
				
		#region NinjaScript properties
		
		// Input Properties
		[DisplayAttribute(Name="Regular Volume Color",GroupName = "Volume",Order=0,ResourceType=typeof(NinjaTrader.Custom.Resource))]
		[XmlIgnore]
		[NinjaScriptProperty]
		public Brush RegularVolume
		{
			// Brush properties are marked XmlIgnore; each has a hidden string twin below that
			// carries it through saved settings via Serialize.
			get { return pRegularVolume; }
			set { pRegularVolume = value;}
		}

		[Browsable(false)]		// ensure doesn't appear
		public string pRegularVolumeSerialize
		{
			get { return Serialize.BrushToString(pRegularVolume); }
			set { pRegularVolume = Serialize.StringToBrush(value); }
		}

		[DisplayAttribute(Name="Volume 1",Description = "",GroupName = "Volume",Order=1)]
		[NinjaScriptProperty]
		public int Volume1 
		{
			get { return nVolume1; }
			// Tier thresholds are clamped to at least 1, so zero or negative input becomes 1.
			set { nVolume1 = Math.Max(1, value); }
		}

		[DisplayAttribute(Name="Volume1 Color",GroupName = "Volume",Order=2,ResourceType=typeof(NinjaTrader.Custom.Resource))]
		[XmlIgnore]
		[NinjaScriptProperty]
		public Brush Volume1Color
		{
			get { return pVolume1Color; }
			set { pVolume1Color = value;}
		}

		[Browsable(false)]		// ensure doesn't appear
		public string pVolume1ColorSerialize
		{
			get { return Serialize.BrushToString(pVolume1Color); }
			set { pVolume1Color = Serialize.StringToBrush(value); }
		}

		[DisplayAttribute(Name="Volume 2",Description = "",GroupName = "Volume",Order=3)]
		[NinjaScriptProperty]
		public int Volume2 
		{
			get { return nVolume2; }
			set { nVolume2 = Math.Max(1, value); }
		}

		[DisplayAttribute(Name="Volume 2 Color",GroupName = "Volume",Order=4,ResourceType=typeof(NinjaTrader.Custom.Resource))]
		[XmlIgnore]
		[NinjaScriptProperty]
		public Brush Volume2Color
		{
			get { return pVolume2Color; }
			set { pVolume2Color = value;}
		}

		[Browsable(false)]		// ensure doesn't appear
		public string pVolume2ColorSerialize
		{
			get { return Serialize.BrushToString(pVolume2Color); }
			set { pVolume2Color = Serialize.StringToBrush(value); }
		}
		
		[DisplayAttribute(Name="Volume 3",Description = "",GroupName = "Volume",Order=5)]
		[NinjaScriptProperty]
		public int Volume3 
		{
			get { return nVolume3; }
			set { nVolume3 = Math.Max(1, value); }
		}

		[DisplayAttribute(Name="Volume 3 Color",GroupName = "Volume",Order=6,ResourceType=typeof(NinjaTrader.Custom.Resource))]
		[XmlIgnore]
		[NinjaScriptProperty]
		public Brush Volume3Color
		{
			get { return pVolume3Color; }
			set { pVolume3Color = value;}
		}

		[Browsable(false)]		// ensure doesn't appear
		public string pVolume3ColorSerialize
		{
			get { return Serialize.BrushToString(pVolume3Color); }
			set { pVolume3Color = Serialize.StringToBrush(value); }
		}
		
		[DisplayAttribute(Name="Volume 4",Description = "",GroupName = "Volume",Order=7)]
		[NinjaScriptProperty]
		public int Volume4 
		{
			get { return nVolume4; }
			set { nVolume4 = Math.Max(1, value); }
		}

		[DisplayAttribute(Name="Volume 4 Color",GroupName = "Volume",Order=8,ResourceType=typeof(NinjaTrader.Custom.Resource))]
		[XmlIgnore]
		[NinjaScriptProperty]
		public Brush Volume4Color
		{
			get { return pVolume4Color; }
			set { pVolume4Color = value;}
		}

		[Browsable(false)]		// ensure doesn't appear
		public string pVolume4ColorSerialize
		{
			get { return Serialize.BrushToString(pVolume4Color); }
			set { pVolume4Color = Serialize.StringToBrush(value); }
		}

		[DisplayAttribute(Name="Volume 5",Description = "",GroupName = "Volume",Order=9)]
		[NinjaScriptProperty]
		public int Volume5 
		{
			get { return nVolume5; }
			set { nVolume5 = Math.Max(1, value); }
		}

		[DisplayAttribute(Name="Volume 5 Color",GroupName = "Volume",Order=10,ResourceType=typeof(NinjaTrader.Custom.Resource))]
		[XmlIgnore]
		[NinjaScriptProperty]
		public Brush Volume5Color
		{
			get { return pVolume5Color; }
			set { pVolume5Color = value;}
		}

		[Browsable(false)]		// ensure doesn't appear
		public string pVolume5ColorSerialize
		{
			get { return Serialize.BrushToString(pVolume5Color); }
			set { pVolume5Color = Serialize.StringToBrush(value); }
		}

		[DisplayAttribute(ResourceType = typeof(NinjaTrader.Custom.Resource),Name = "Use Percentage Alogrithm", GroupName="Volume Percent", Order=0)]

		public Boolean Percentage
		{
		get { return bPercentage; }
		set 
			{ 
				bPercentage = value; 
			}
		}

		[DisplayAttribute(Name="Volume Percent 1",Description = "",GroupName = "Volume Percent",Order=1)]
		[NinjaScriptProperty]
		public double Volume11 
		{
			get { return dVolume11; }
			// Percentage multipliers are clamped to at least 0.01. With the defaults, tiers start
			// at 1×, 1.25×, 1.5×, 2× and 4× the average volume.
			set { dVolume11 = Math.Max(.01, value); }
		}

		[DisplayAttribute(Name="Volume Percent 2",Description = "",GroupName = "Volume Percent",Order=2)]
		[NinjaScriptProperty]
		public double Volume22
		{
			get { return dVolume22; }
			set { dVolume22 = Math.Max(.01, value); }
		}
		
		[DisplayAttribute(Name="Volume Percent 3",Description = "",GroupName = "Volume Percent",Order=3)]
		[NinjaScriptProperty]
		public double Volume33 
		{
			get { return dVolume33; }
			set { dVolume33 = Math.Max(.01, value); }
		}

		[DisplayAttribute(Name="Volume Percent 4",Description = "",GroupName = "Volume Percent",Order=4)]
		[NinjaScriptProperty]
		public double Volume44
		{
			get { return dVolume44; }
			set { dVolume44 = Math.Max(.01, value); }
		}

		[DisplayAttribute(Name="Volume Percent 5",Description = "",GroupName = "Volume Percent",Order=5)]
		[NinjaScriptProperty]
		public double Volume55
		{
			get { return dVolume55; }
			set { dVolume55 = Math.Max(.01, value); }
		}

		[DisplayAttribute(ResourceType = typeof(NinjaTrader.Custom.Resource),Name = "Use Null Bar", GroupName="Candle Wick", Order=-1)]

		public Boolean UseNullBar
		{
		get { return bUseNullBar; }
		set 
			{ 
				bUseNullBar = value; 
			}
		}

		[DisplayAttribute(ResourceType = typeof(NinjaTrader.Custom.Resource),Name = "Display Candle Wick Color", GroupName="Candle Wick", Order=0)]
		
		public Boolean DisplayCandleWick
		{
		get { return bDisplayCandleWick; }
		set 
			{ 
				bDisplayCandleWick = value; 
			}
		}

		[DisplayAttribute(ResourceType = typeof(NinjaTrader.Custom.Resource),Name = "Candle Wick Up Color", GroupName="Candle Wick", Order=1)]
		[XmlIgnore]
		[NinjaScriptProperty]
		public Brush CandleWickUpColor
		{
		get { return pCandleWickUpColor; }
		set
			{
			pCandleWickUpColor = value;
			}
		}
		
		[Browsable(false)]		// ensure doesn't appear
		public string pCandleWickUpColorSerialize
		{
			get { return Serialize.BrushToString(pCandleWickUpColor); }
			set { pCandleWickUpColor = Serialize.StringToBrush(value); }
		}
		
		[DisplayAttribute(ResourceType = typeof(NinjaTrader.Custom.Resource),Name = "Candle Wick Down Color", GroupName="Candle Wick", Order=2)]
		[XmlIgnore]
		[NinjaScriptProperty]
		public Brush CandleWickDownColor
		{
		get { return pCandleWickDownColor; }
		set
			{
			pCandleWickDownColor = value;
			}
		}
		
		[Browsable(false)]		// ensure doesn't appear
		public string pCandleWickDownColorSerialize
		{
			get { return Serialize.BrushToString(pCandleWickDownColor); }
			set { pCandleWickDownColor = Serialize.StringToBrush(value); }
		}

		[DisplayAttribute(ResourceType = typeof(NinjaTrader.Custom.Resource),Name = "Display High Volume Alert Oval", GroupName="Volume Alert", Order=0)]
		public Boolean DisplayHighVolumeAlert
		{
		get { return bDisplayHighVolumeAlert; }
		set 
			{ 
				bDisplayHighVolumeAlert = value; 
			}
		}

		[DisplayAttribute(ResourceType = typeof(NinjaTrader.Custom.Resource),Name = "Display High Volume Alert Lines", GroupName="Volume Alert", Order=0)]
		public Boolean DisplayHighVolumeAlertLines
		{
		get { return bDisplayHighVolumeAlertLines; }
		set 
			{ 
				bDisplayHighVolumeAlertLines = value; 
			}
		}
		[DisplayAttribute(ResourceType = typeof(NinjaTrader.Custom.Resource),Name = "Volume Alert Color Color", GroupName="Volume Alert", Order=1)]
		[XmlIgnore]
		[NinjaScriptProperty]
		public Brush VolumeAlertColor
		{
		get { return pVolumeAlertColor; }
		set
			{
			pVolumeAlertColor = value;
			}
		}
		
		[Browsable(false)]		// ensure doesn't appear
		public string pVolumeAlertColorSerialize
		{
			get { return Serialize.BrushToString(pVolumeAlertColor); }
			set { pVolumeAlertColor = Serialize.StringToBrush(value); }
		}
		
		[DisplayAttribute(ResourceType = typeof(NinjaTrader.Custom.Resource),Name = "Line Width",GroupName = "Volume Alert", Order=3)]
		public int CircleOpacity 
		{
			get { return nCircleOpacity; }
			// The value is clamped to at least 1 and is passed as the area opacity of the
			// high-volume ellipse.
			set { nCircleOpacity = Math.Max(1, value); }
		}
		[DisplayAttribute(ResourceType = typeof(NinjaTrader.Custom.Resource),Name = "Activation in Minutes",GroupName = "Volume Alert", Order=3)]
		public int MarketOpenAlertActivation 
		{
			get { return nMarketOpenAlertActivation; }
			// Minutes added to the market-open bar's time to form nOATIME; clamped to at least 1.
			set { nMarketOpenAlertActivation = Math.Max(1, value); }
		}

		[DisplayAttribute(ResourceType = typeof(NinjaTrader.Custom.Resource),Name = "Use Alert", GroupName="Volume Alert", Order=4)]
		public Boolean UseAlert
		{
			get { return bUseAlert; }
			set 
			{ 
				bUseAlert = value; 
			}
		}

		[PropertyEditor("NinjaTrader.Gui.Tools.FilePathPicker", Filter="Wav Files (*.wav)|*.wav")]
		[Display(Name="High Volume  Alert sound", Order=5, GroupName="Volume Alert")]
		public string sBuyReEntrySoundFile
		{ get; set; }
		
		[DisplayAttribute(Name="Market Open",GroupName = "Market Hours", Order=6,ResourceType=typeof(NinjaTrader.Custom.Resource))]
		[PropertyEditor("NinjaTrader.Gui.Tools.TimeEditorKey")]
		public DateTime  dMarketOpen
		{ get; set; }

		private Brush pRegularVolume								= Brushes.Gray;
		private int nVolume1													= 1000;
		private Brush pVolume1Color									= Brushes.Coral;
		private int nVolume2													= 2000;
		private Brush pVolume2Color									= Brushes.Olive;
		private int nVolume3													= 3000;
		private Brush pVolume3Color									= Brushes.Yellow;
		private int nVolume4													= 5000;
		private Brush pVolume4Color									= Brushes.Blue;
		private int nVolume5													= 10000;
		private Brush pVolume5Color									= Brushes.Maroon;
		private Boolean bPercentage									= true;
		private double dVolume11										= 1;
		private double dVolume22										= 1.25;
		private double dVolume33										= 1.50;
		private double dVolume44										= 2.00;
		private double dVolume55										= 4.0;
		private Boolean bUseNullBar									= true;
		private Brush pCandleWickUpColor						= Brushes.Green;
		private Brush pCandleWickDownColor					= Brushes.Red;
		private Brush pVolumeAlertColor							= Brushes.Blue;
		private int nCircleOpacity									= 10;
		private int nMarketOpenAlertActivation			= 10;
		private Boolean bUseAlert										= true;
		
		#endregion

		protected override void OnStateChange()
		{
			if (State == State.SetDefaults)
			{
				Description									= @"Enter the description for your new custom Indicator here.";
				Name										= "PelreVan";
				Calculate									= Calculate.OnBarClose;
				IsOverlay									= true;
				DisplayInDataBox							= true;
				DrawOnPricePanel							= true;
				DrawHorizontalGridLines						= true;
				DrawVerticalGridLines						= true;
				PaintPriceMarkers							= true;
				ScaleJustification							= NinjaTrader.Gui.Chart.ScaleJustification.Right;
			//Disable this property if your indicator requires custom values that cumulate with each new market data event. See Help Guide for additional information.
				IsSuspendedWhileInactive					= true;
				string kAuthorID							= "<VENDOR_PRODUCT_ID>";
				string kName								= "ExampleVendor";
				string kEmail								= "license@vendor.example";
				string kVendorURL							= "https://vendor.example";
				VendorLicense(kName,  kAuthorID, kVendorURL, kEmail);
				// Only the hour and minute of this default are compared against bar times; the
				// date part is ignored.
				dMarketOpen					= new DateTime(2017, 1, 1, 9, 30, 0);
			}
			else if (State == State.Configure)
			{
				Name = "";
			}
			else if (State == State.DataLoaded)
			{
				// Built here, once bar data is loaded, rather than in SetDefaults.
				SATR											= ATR(4);
			}	
		}

		protected override void OnBarUpdate()
		{  
			// Resetting at the first tick lets the ellipse and the sound below fire at most once
			// per bar, however many times the tier test passes.
			if (IsFirstTickOfBar)
         nPaintCount 									= 0;
			
			// Outline colour follows bar direction. A bar with Open equal to Close instead clears
			// BarBrush, which the volume tiers below may set again.
			if (bDisplayCandleWick)
			{
			if(Open[0] > Close[0])
			CandleOutlineBrushes[0] 					= pCandleWickDownColor;
			else if(Open[0] < Close[0])
			CandleOutlineBrushes[0] 					= pCandleWickUpColor;
			else
			BarBrush 											= null;
			}

			// When a bar falls on the market-open minute, the window opens Activation-in-Minutes
			// later. With a 9:30 open and 10 minutes, no percentage-mode ellipse is drawn on bars
			// up to 9:40.
			if(dMarketOpen.Hour == Time[0].Hour)
			if(dMarketOpen.Minute == Time[0].Minute)
			nOATIME 											= Time[0].AddMinutes(nMarketOpenAlertActivation).ToOADate();

			double averageVol 						= VOL()[0];

			// This runs after the wick colouring and the market-open check, so early bars still
			// get those but keep their default bar colour.
			if (CurrentBar < 16) 
			return;

			// The loop adds bars 1 to 14 to the current volume, so the divisor of 15 averages the
			// current bar with the 14 before it. With volumes of 100 on all of them, the average
			// is 100.
			for (int i = 1; i < 15; i++) 
			averageVol 									= averageVol + VOL()[i];
			averageVol 									/= 15;
		
			if (bPercentage)
			{
				// Volume strictly below the first tier either clears the brush or paints the
				// regular colour. A volume exactly equal to the first threshold passes neither
				// this test nor the next, so the brush keeps what was set earlier on this bar.
				if (VOL()[0] < averageVol * dVolume11)
					{  
				if (bUseNullBar)
				BarBrush 									= null;
				else
				BarBrush								= pRegularVolume;
					}

			// The tests run in ascending order and are not exclusive, so the last one passed wins.
			// With an average of 100, a volume of 160 passes the 1×, 1.25× and 1.5× tests and ends
			// in Volume3Color.
			if (VOL()[0] > averageVol * dVolume11)
			BarBrush 										= pVolume1Color;
			if (VOL()[0] > averageVol * dVolume22)
			BarBrush 										= pVolume2Color;
			if (VOL()[0] > averageVol * dVolume33)
			BarBrush 										= pVolume3Color;
				// Only the fourth tier triggers the alerts. The fifth tier afterwards changes only
				// the colour, so a bar above 4× still gets the ellipse, the lines and the sound.
				if (VOL()[0] > averageVol * dVolume44)
			{
			BarBrush 										= pVolume4Color;
			
					if (bDisplayHighVolumeAlert)
					{
					// The ellipse spans from one bar back to one bar ahead and from Low to High.
					// Its tag includes CurrentBar, so each bar gets its own drawing.
					if(Time[0].ToOADate() > nOATIME)
					if (nPaintCount == 0)										
					Draw.Ellipse(this, "HighVolume" + CurrentBar, false , 1, Low[0], -1, High[0], pVolumeAlertColor, pVolumeAlertColor, nCircleOpacity);
					}
					
					if (bDisplayHighVolumeAlertLines)
					if (SATR[0] >= 3)
					{
					// Each line runs from this bar five bars to the right at the bar's High, and
					// the next one at its Low; the tags include CurrentBar, so the lines are not
					// replaced.
					Draw.Line(this, "Top" + CurrentBar, 0, High[0], -5, High[0], pVolumeAlertColor);
					Draw.Line(this, "Botton" + CurrentBar, 0, Low[0], -5, Low[0], pVolumeAlertColor);
					}
					
					// The sound shares nPaintCount with the ellipse, so it plays once per bar at
					// most, but without the activation-time gate.
					if (bUseAlert)
					if (nPaintCount == 0)
					PlaySound(sBuyReEntrySoundFile);

					// The counter is raised after the ellipse and sound checks, so both see zero
					// on the first pass through this bar.
					nPaintCount 								= nPaintCount + 1;
				}

			if (VOL()[0] > averageVol * dVolume55)
			BarBrush 										= pVolume5Color;
			}
			else if (!bPercentage)
			{	
				// Fixed-count mode compares raw volume against Volume1 to Volume5, using the same
				// ascending override order and the same exact-equality gap as the percentage
				// branch.
				if (VOL()[0] < nVolume1)
						{	 
						if (bUseNullBar)
						BarBrush 								= null;
						else
						BarBrush								= pRegularVolume;
					}

			if (VOL()[0] > nVolume1)
			BarBrush 										= pVolume1Color;
			if (VOL()[0] > nVolume2)
			BarBrush 										= pVolume2Color;
			if (VOL()[0] > nVolume3)
			BarBrush 										= pVolume3Color;
			if (VOL()[0] > nVolume4)
			{
			BarBrush 										= pVolume4Color;

					if (bDisplayHighVolumeAlert)
					{
					// In this mode the activation time is re-set here with the Activation in
					// Minutes setting too. It is re-set only when a heavy bar
					// lands on the market-open minute.
					if(dMarketOpen.Hour == Time[0].Hour)
					if(dMarketOpen.Minute == Time[0].Minute)
					nOATIME 										= Time[0].AddMinutes(nMarketOpenAlertActivation).ToOADate();

					if(Time[0].ToOADate() > nOATIME)
					if (nPaintCount == 0)										
					Draw.Ellipse(this, "HighVolume" + CurrentBar, false , 1, Low[0], -1, High[0], pVolumeAlertColor, pVolumeAlertColor, nCircleOpacity);
					}
					
					if (bDisplayHighVolumeAlertLines)
					if (SATR[0] >= 3)
					{
					// Same five-bar lines as in percentage mode, gated on the ATR(4) value as
					// well.
					Draw.Line(this, "Top" + CurrentBar, 0, High[0], -5, High[0], pVolumeAlertColor);
					Draw.Line(this, "Botton" + CurrentBar, 0, Low[0], -5, Low[0], pVolumeAlertColor);
					}
					
					if (bUseAlert)
					if (nPaintCount == 0)
					PlaySound(sBuyReEntrySoundFile);

					nPaintCount 								= nPaintCount + 1;
				}

			// The top tier recolours the bar after the alerts above have already run for it.
			if (VOL()[0] > nVolume5)
			BarBrush 										= pVolume5Color;
			}
		}
	}
}
