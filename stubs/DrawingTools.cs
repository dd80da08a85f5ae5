// Stand-in for the charting platform: replaces its drawing tools. The renderer is not rebuilt: each
// Draw call keeps one drawing object on its owner under its tag, with bars ago turned into bar numbers.
#region Using declarations
using System.Windows.Media;
#endregion

namespace NinjaTrader.NinjaScript.DrawingTools
{
	public class PriceLevel
	{
	}

	public abstract class DrawingTool
	{
		public string Tag;
	}

	public class TextFixed : DrawingTool
	{
		public string Text;
		public TextPosition TextPosition;
	}

	public class Ellipse : DrawingTool
	{
		public bool IsAutoScale;
		public int StartBar, EndBar;
		public double StartY, EndY;
		public Brush Brush, AreaBrush;
		public int AreaOpacity;
	}

	public class Line : DrawingTool
	{
		public int StartBar, EndBar;
		public double StartY, EndY;
		public Brush Brush;
	}

	public static class Draw
	{
		public static TextFixed TextFixed(IndicatorBase owner, string tag, string text, TextPosition textPosition)
		{
			return Keep(owner, tag, new TextFixed { Text = text, TextPosition = textPosition });
		}

		public static Ellipse Ellipse(IndicatorBase owner, string tag, bool isAutoScale, int startBarsAgo, double startY, int endBarsAgo, double endY, Brush brush, Brush areaBrush, int areaOpacity)
		{
			return Keep(owner, tag, new Ellipse { IsAutoScale = isAutoScale, StartBar = owner.CurrentBar - startBarsAgo, StartY = startY, EndBar = owner.CurrentBar - endBarsAgo, EndY = endY, Brush = brush, AreaBrush = areaBrush, AreaOpacity = areaOpacity });
		}

		public static Line Line(IndicatorBase owner, string tag, int startBarsAgo, double startY, int endBarsAgo, double endY, Brush brush)
		{
			return Keep(owner, tag, new Line { StartBar = owner.CurrentBar - startBarsAgo, StartY = startY, EndBar = owner.CurrentBar - endBarsAgo, EndY = endY, Brush = brush });
		}

		/// <summary>
		/// Bar numbers are fixed from the owner's CurrentBar at the call, so CurrentBar 50 with
		/// startBarsAgo 3 stores StartBar 47; the platform's tools keep chart anchors instead.
		/// </summary>
		private static T Keep<T>(IndicatorBase owner, string tag, T drawing) where T : DrawingTool
		{
			drawing.Tag				= tag;
			owner.DrawObjects[tag]	= drawing;
			return drawing;
		}
	}
}
