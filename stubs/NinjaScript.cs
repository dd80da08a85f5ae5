// Stand-in for the charting platform: replaces the host that runs an indicator. It takes the
// indicator through its states, feeds it the chart's bars one by one, oldest first, keeps what it
// plots, logs, draws and plays, and refuses every vendor licence.
#region Using declarations
using System;
using System.Collections.Generic;
using System.Windows.Media;
using NinjaTrader.Cbi;
using NinjaTrader.Data;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Chart;
using NinjaTrader.NinjaScript.DrawingTools;
#endregion

namespace NinjaTrader.NinjaScript
{
	[AttributeUsage(AttributeTargets.Property)]
	public class NinjaScriptPropertyAttribute : Attribute
	{
	}

	public enum State
	{
		SetDefaults,
		Configure,
		DataLoaded,
		Historical,
		Terminated
	}

	public enum Calculate
	{
		OnBarClose,
		OnEachTick,
		OnPriceChange
	}

	/// <summary>
	/// One value per bar, indexed by bars ago from the owner's current bar.
	/// </summary>
	public class Series<T>
	{
		private readonly IndicatorBase owner;
		private readonly List<T> values;

		public Series(IndicatorBase owner, List<T> values)
		{
			this.owner	= owner;
			this.values	= values;
		}

		public T this[int barsAgo]
		{
			get
			{
				int bar = owner.CurrentBar - barsAgo;
				return bar < values.Count ? values[bar] : default(T);
			}
			set
			{
				int bar = owner.CurrentBar - barsAgo;
				while (values.Count <= bar)
					values.Add(default(T));
				values[bar] = value;
			}
		}
	}

	public abstract class IndicatorBase
	{
		private readonly Dictionary<string, IndicatorBase> cachedIndicators = new Dictionary<string, IndicatorBase>();
		private IndicatorBase parent;
		private Bars bars;

		public State State { get; private set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public Calculate Calculate { get; set; }
		public bool IsOverlay { get; set; }
		public bool DisplayInDataBox { get; set; }
		public bool DrawOnPricePanel { get; set; }
		public bool DrawHorizontalGridLines { get; set; }
		public bool DrawVerticalGridLines { get; set; }
		public bool PaintPriceMarkers { get; set; }
		public ScaleJustification ScaleJustification { get; set; }
		public bool IsSuspendedWhileInactive { get; set; }
		public int BarsRequiredToPlot { get; set; }

		public int CurrentBar { get; private set; } = -1;
		public Series<DateTime> Time { get; private set; }
		public Series<double> Open { get; private set; }
		public Series<double> High { get; private set; }
		public Series<double> Low { get; private set; }
		public Series<double> Close { get; private set; }
		public Series<double> Volume { get; private set; }
		public Series<Brush> BarBrushes { get; private set; }
		public Series<Brush> CandleOutlineBrushes { get; private set; }

		public List<(Stroke Stroke, PlotStyle PlotStyle, string Name, Series<double> Values)> Plots { get; } = new List<(Stroke, PlotStyle, string, Series<double>)>();
		public List<(Brush Brush, double Value, string Name)> Lines { get; } = new List<(Brush, double, string)>();
		public Dictionary<string, DrawingTool> DrawObjects { get; } = new Dictionary<string, DrawingTool>();
		public List<(string Message, LogLevel Level)> LogEntries { get; } = new List<(string, LogLevel)>();
		public List<(int Bar, string File)> Sounds { get; } = new List<(int, string)>();

		// Every bar is calculated once, on its close.
		public bool IsFirstTickOfBar
		{
			get { return true; }
		}

		public Instrument Instrument
		{
			get { return bars.Instrument; }
		}

		public Series<double> Value
		{
			get { return Plots[0].Values; }
		}

		public Brush BarBrush
		{
			get { return BarBrushes[0]; }
			set { BarBrushes[0] = value; }
		}

		// Read from another indicator, this one first catches up with that indicator's current bar.
		public double this[int barsAgo]
		{
			get
			{
				if (parent != null)
					Update(parent.CurrentBar);
				return Value[barsAgo];
			}
		}

		public void SetState(State state)
		{
			State = state;
			OnStateChange();
		}

		public void Run(Bars chartBars)
		{
			Start(chartBars);
			Update(chartBars.Count - 1);
			SetState(State.Terminated);
		}

		protected virtual void OnStateChange()
		{
		}

		protected virtual void OnBarUpdate()
		{
		}

		protected void AddPlot(Brush brush, string name)
		{
			AddPlot(new Stroke(brush, 1), PlotStyle.Line, name);
		}

		protected void AddPlot(Stroke stroke, PlotStyle plotStyle, string name)
		{
			Plots.Add((stroke, plotStyle, name, new Series<double>(this, new List<double>())));
		}

		protected void AddLine(Brush brush, double value, string name)
		{
			Lines.Add((brush, value, name));
		}

		protected void Log(string message, LogLevel level)
		{
			LogEntries.Add((message, level));
		}

		// The sound device is not rebuilt: each call is kept with its bar.
		protected void PlaySound(string file)
		{
			Sounds.Add((CurrentBar, file));
		}

		// The licence server's stand-in refuses every licence.
		protected void VendorLicense(string vendorName, string productName, string vendorUrl, string vendorEmail)
		{
			throw new InvalidOperationException(vendorName + " has not licensed " + productName + " on this machine.");
		}

		/// <summary>
		/// Returns the one indicator of type T with these parameters, made on first call: defaults,
		/// then the parameters, then this indicator's bars and the states up to Historical.
		/// </summary>
		protected T CacheIndicator<T>(Action<T> setParameters, params object[] parameters) where T : IndicatorBase, new()
		{
			string key = typeof(T).Name + "(" + string.Join(",", parameters) + ")";
			IndicatorBase indicator;
			if (!cachedIndicators.TryGetValue(key, out indicator))
			{
				T created = new T();
				created.SetState(State.SetDefaults);
				setParameters(created);
				created.parent = this;
				created.Start(bars);
				cachedIndicators.Add(key, indicator = created);
			}
			return (T)indicator;
		}

		private void Start(Bars chartBars)
		{
			bars					= chartBars;
			Time					= new Series<DateTime>(this, bars.Times);
			Open					= new Series<double>(this, bars.Opens);
			High					= new Series<double>(this, bars.Highs);
			Low						= new Series<double>(this, bars.Lows);
			Close					= new Series<double>(this, bars.Closes);
			Volume					= new Series<double>(this, bars.Volumes);
			BarBrushes				= new Series<Brush>(this, new List<Brush>());
			CandleOutlineBrushes	= new Series<Brush>(this, new List<Brush>());
			SetState(State.Configure);
			SetState(State.DataLoaded);
			SetState(State.Historical);
		}

		private void Update(int toBar)
		{
			while (CurrentBar < toBar)
			{
				CurrentBar++;
				OnBarUpdate();
			}
		}
	}
}
