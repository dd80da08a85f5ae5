/*
 * Runs ATR and VOL through the stub host on hand-built bars and reads their plotted values by bars
 * ago after Run. The checks cover ATR's averaging, VOL's cryptocurrency conversion, and the error
 * that VOL draws and logs when Calculate is OnPriceChange. Each test calls SetDefaults before
 * changing any property, because SetDefaults would otherwise overwrite the change.
 */
#region Using declarations
using System;
using NinjaTrader.Cbi;
using NinjaTrader.Core;
using NinjaTrader.Data;
using NinjaTrader.NinjaScript;
using NinjaTrader.NinjaScript.DrawingTools;
using NinjaTrader.NinjaScript.Indicators;
using Xunit;
#endregion

namespace Tests
{
	public class IndicatorTests
	{
		private static readonly DateTime start = new DateTime(2024, 3, 4, 10, 0, 0);

		/// <summary>
		/// Every bar opens and closes at 100 and is 2 wide, one minute apart, so only the volume
		/// varies between bars.
		/// </summary>
		private static Bars MakeBars(params double[] volumes)
		{
			Bars bars = new Bars();
			for (int i = 0; i < volumes.Length; i++)
				bars.Add(start.AddMinutes(i), 100, 101, 99, 100, volumes[i]);
			return bars;
		}

		[Fact]
		public void AtrAveragesTheTrueRangeOverTheBarCountUntilPeriod()
		{
			Bars bars = new Bars();
			bars.Add(start, 100, 101, 99, 100, 1);
			bars.Add(start.AddMinutes(1), 100, 102, 98, 100, 1);
			bars.Add(start.AddMinutes(2), 100, 101, 99, 100, 1);
			bars.Add(start.AddMinutes(3), 100, 101, 99, 100, 1);
			bars.Add(start.AddMinutes(4), 100, 104, 96, 100, 1);
			ATR atr = new ATR();
			atr.SetState(State.SetDefaults);
			atr.Period = 4;

			// The test expects bar 4 to use Period: (2.5 × 3 + 8) / 4 = 3.875, where 8 is bar 4's
			// range from 104 down to 96.
			atr.Run(bars);

			// Bar 0: high minus low. Bar 1: (1×2+4)/2. Bars 2 and 3 divide by 3 and 4; bar 4 by Period.
			Assert.Equal(new[] { 2, 3, 8.0 / 3, 2.5, 3.875 }, new[] { atr.Value[4], atr.Value[3], atr.Value[2], atr.Value[1], atr.Value[0] });
		}

		[Fact]
		public void VolPlotsEachBarsVolumeAndConvertsCryptocurrency()
		{
			VOL vol = new VOL();
			vol.SetState(State.SetDefaults);
			vol.Run(MakeBars(1500, 2500));
			Assert.Equal(new double[] { 1500, 2500 }, new[] { vol.Value[1], vol.Value[0] });

			VOL crypto = new VOL();
			crypto.SetState(State.SetDefaults);
			Bars bars = MakeBars(1500);
			bars.Instrument.MasterInstrument.InstrumentType = InstrumentType.CryptoCurrency;
			crypto.Run(bars);
			// The stub divides by 1000, so 1500 becomes 1.5.
			Assert.Equal(Globals.ToCryptocurrencyVolume(1500), crypto.Value[0]);
			// Guards against the conversion being skipped, which would leave the raw 1500.
			Assert.NotEqual(1500, crypto.Value[0]);
		}

		[Fact]
		public void VolOnPriceChangeShowsAndLogsTheError()
		{
			VOL vol = new VOL();
			vol.SetState(State.SetDefaults);
			vol.Calculate = Calculate.OnPriceChange;

			vol.Run(MakeBars(1500));

			string error = string.Format(NinjaTrader.Custom.Resource.NinjaScriptOnPriceChangeError, vol.Name);
			// The error is drawn under the tag NinjaScriptInfo.
			TextFixed text = Assert.IsType<TextFixed>(vol.DrawObjects["NinjaScriptInfo"]);
			Assert.Equal(error, text.Text);
			Assert.Equal(TextPosition.BottomRight, text.TextPosition);
			Assert.Equal((error, LogLevel.Error), Assert.Single(vol.LogEntries));
		}
	}
}
