// Stand-in for the charting platform: replaces its instruments, its conversion helpers, its display
// strings and the chart's bars.
#region Using declarations
using System;
using System.Collections.Generic;
using NinjaTrader.Cbi;
#endregion

namespace NinjaTrader.Cbi
{
	public enum LogLevel
	{
		Information,
		Error
	}

	public enum InstrumentType
	{
		Stock,
		CryptoCurrency
	}

	public class MasterInstrument
	{
		public InstrumentType InstrumentType { get; set; }
	}

	public class Instrument
	{
		/// <summary>
		/// A new instrument is always a stock here, because Stock is the enum's first value and
		/// nothing in this stub sets the type from the bars.
		/// </summary>
		public MasterInstrument MasterInstrument { get; } = new MasterInstrument();
	}
}

namespace NinjaTrader.Core
{
	public static class Globals
	{
		// A cryptocurrency bar stores its volume in thousandths of a coin.
		public const double CryptocurrencyVolumeScale = 1000;

		public static double ToCryptocurrencyVolume(long volume)
		{
			return volume / CryptocurrencyVolumeScale;
		}
	}
}

namespace NinjaTrader.Custom
{
	public static class Resource
	{
		public static string NinjaScriptIndicatorNameATR { get; } = "ATR";
		public static string NinjaScriptIndicatorDescriptionATR { get; } = "The average true range of the bars, smoothed over Period bars.";
		public static string NinjaScriptIndicatorNameVOL { get; } = "VOL";
		public static string NinjaScriptIndicatorDescriptionVOL { get; } = "Each bar's volume, as a histogram.";
		public static string VOLVolume { get; } = "Volume";
		public static string NinjaScriptIndicatorZeroLine { get; } = "Zero line";
		public static string NinjaScriptOnPriceChangeError { get; } = "{0} cannot calculate on price change: set Calculate to OnBarClose.";
		public static string Period { get; } = "Period";
	}
}

namespace NinjaTrader.Data
{
	public class Bars
	{
		public List<DateTime> Times { get; } = new List<DateTime>();
		public List<double> Opens { get; } = new List<double>();
		public List<double> Highs { get; } = new List<double>();
		public List<double> Lows { get; } = new List<double>();
		public List<double> Closes { get; } = new List<double>();
		public List<double> Volumes { get; } = new List<double>();
		public Instrument Instrument { get; } = new Instrument();

		public int Count
		{
			get { return Times.Count; }
		}

		public void Add(DateTime time, double open, double high, double low, double close, double volume)
		{
			Times.Add(time);
			Opens.Add(open);
			Highs.Add(high);
			Lows.Add(low);
			Closes.Add(close);
			Volumes.Add(volume);
		}
	}
}
