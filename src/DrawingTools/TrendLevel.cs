#region Using declarations
using System.ComponentModel;
using System.Xml.Serialization;
using NinjaTrader.Cbi;
using NinjaTrader.Gui.Chart;
#endregion

// This namespace holds drawing tools in this folder and is required. Do not change it. 
namespace NinjaTrader.NinjaScript.DrawingTools
{
	/// <summary>
	/// This class adds no members. It behaves exactly like PriceLevel under a separate type name.
	/// </summary>
	public class TrendLevel : PriceLevel
	{
	}

	#region Enums

	/// <summary>
	/// This selects whether a highlighted region spans a time range or a price range.
	/// </summary>
	internal enum RegionHighlightMode
	{
		Time,
		Price
	};

	#endregion

	/// <summary>
	/// The positions at which fixed text can be displayed on the chart.
	/// </summary>
	[TypeConverter("NinjaTrader.Custom.ResourceEnumConverter")]
	public enum TextPosition
	{
		/// <summary>
		/// Will display the text at the bottom left of the chart.
		/// </summary>
		BottomLeft,
		
		/// <summary>
		/// Will display the text at the bottom right of the chart.
		/// </summary>
		BottomRight,
		
		/// <summary>
		/// Will display the text in the center of the chart.
		/// </summary>
		Center,
		
		/// <summary>
		/// Will display the text at the top left of the chart.
		/// </summary>
		TopLeft,
		
		/// <summary>
		/// Will display the text at the top right of the chart.
		/// </summary>
		TopRight
	}
}
