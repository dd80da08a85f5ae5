// Stand-in for the charting platform: replaces its user-interface types (brush serialization, plot
// strokes and styles, the property grid's attributes and the chart's price scale).
#region Using declarations
using System;
using System.Windows.Media;
#endregion

namespace NinjaTrader.Gui
{
	public static class Serialize
	{
		public static string BrushToString(Brush brush)
		{
			return brush == null ? null : brush.Name;
		}

		public static Brush StringToBrush(string name)
		{
			return name == null ? null : new Brush(name);
		}
	}

	public class Stroke
	{
		public Stroke(Brush brush, int width)
		{
			Brush	= brush;
			Width	= width;
		}

		public Brush Brush { get; private set; }
		public int Width { get; private set; }
	}

	public enum PlotStyle
	{
		Bar,
		Line
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class CategoryOrderAttribute : Attribute
	{
		public CategoryOrderAttribute(string category, int order)
		{
		}
	}
}

namespace NinjaTrader.Gui.Chart
{
	public enum ScaleJustification
	{
		Right
	}
}

namespace NinjaTrader.Gui.Tools
{
	[AttributeUsage(AttributeTargets.Property)]
	public class PropertyEditorAttribute : Attribute
	{
		public PropertyEditorAttribute(string editorKey)
		{
		}

		public string Filter { get; set; }
	}
}
