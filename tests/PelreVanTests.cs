/*
 * Runs PelreVan on generated minute bars and checks its bar colours in percentage mode and
 * fixed-level mode, its ovals, lines and sounds for heavy bars, its wait after the market open,
 * its candle outlines, and its settings' brush twins and lower limits. Each test builds the
 * indicator with an object initializer instead of SetDefaults and lets the Run helper fill in the
 * market open and the sound file. Bars are addressed by bar number; BrushAt turns that number into
 * bars ago.
 */
#region Using declarations
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Media;
using NinjaTrader.Data;
using NinjaTrader.NinjaScript;
using NinjaTrader.NinjaScript.DrawingTools;
using NinjaTrader.NinjaScript.Indicators.OBVIVAN;
using Xunit;
#endregion

namespace Tests
{
	// The licence check refuses PelreVan's SetDefaults, so these tests set the properties they need themselves.
	public class PelreVanTests
	{
		/// <summary>
		/// Starting at 10:00 puts every bar well after the 9:30 market open.
		/// </summary>
		private static readonly DateTime ten = new DateTime(2024, 3, 4, 10, 0, 0);

		// Bars a minute apart from start, opening at 100 and closing at 99, 100 or 101 (down, flat, up)
		// by bar number. Bars 0 and 1 have a volume of 100 and bars 2 to 15 one of 1000, each 2 high
		// around 100: bar 16 and on have the given volumes and range, so bar 16's 15-bar average is
		// (14000 + its volume) / 15, and its 4-bar ATR reaches 3 with a range of 8, as a 14-bar one does not.
		private static PelreVan Run(PelreVan pelreVan, DateTime start, double range, params double[] volumes)
		{
			// Two bars of 100 and fourteen of 1000 come before the tested volumes, so the first
			// tested volume always lands on bar 16.
			double[] all = new double[] { 100, 100 }.Concat(Enumerable.Repeat(1000.0, 14)).Concat(volumes).ToArray();
			Bars bars = new Bars();
			for (int i = 0; i < all.Length; i++)
			{
				// Only the tested bars take the given range; the first 16 bars stay 2 wide.
				double halfRange = i < 16 ? 1 : range / 2;
				bars.Add(start.AddMinutes(i), 100, 100 + halfRange, 100 - halfRange, 99 + i % 3, all[i]);
			}
			// The defaults never run, so the market open and the sound file are set here. Only the
			// time of day, 9:30, matters to the tests.
			pelreVan.dMarketOpen			= new DateTime(2017, 1, 1, 9, 30, 0);
			pelreVan.sBuyReEntrySoundFile	= "alert.wav";
			pelreVan.Run(bars);
			return pelreVan;
		}

		private static Brush BrushAt(PelreVan pelreVan, int bar)
		{
			// Converts a bar number to bars ago; with 17 bars, bar 16 is BarBrushes[0].
			return pelreVan.BarBrushes[pelreVan.CurrentBar - bar];
		}

		[Fact]
		public void LicenceCheckRefusesTheDefaults()
		{
			InvalidOperationException refusal = Assert.Throws<InvalidOperationException>(() => new PelreVan().SetState(State.SetDefaults));
			Assert.Contains("ExampleVendor", refusal.Message);
			Assert.Contains("<VENDOR_PRODUCT_ID>", refusal.Message);
		}

		[Fact]
		public void PercentageModeColoursByMultiplesOfTheAverage()
		{
			(double Volume, bool UseNullBar, Brush Expected)[] cases =
			{
				(900, true, null), (900, false, Brushes.Gray), (1100, true, Brushes.Coral), (1300, true, Brushes.Olive),
				(1700, true, Brushes.Yellow), (3000, true, Brushes.Blue), (8000, true, Brushes.Maroon)
			};
			foreach ((double Volume, bool UseNullBar, Brush Expected) c in cases)
			{
				// Bar 16's average is (14000 + volume) / 15. For example, 3000 gives 17000 / 15 ≈
				// 1133, about 2.6 times the average, and 900 gives about 993, below it.
				PelreVan pelreVan = Run(new PelreVan { UseNullBar = c.UseNullBar, DisplayHighVolumeAlert = true }, ten, 2, c.Volume);

				// The test expects none of the 16 lead-in bars to be painted.
				Assert.All(Enumerable.Range(0, 16), bar => Assert.Null(BrushAt(pelreVan, bar)));
				Assert.Equal(c.Expected, BrushAt(pelreVan, 16));
				// In these cases, only 3000 and 8000 bring a sound and an oval.
				Assert.Equal(c.Volume >= 3000, pelreVan.Sounds.Count == 1);
				Assert.Equal(c.Volume >= 3000, pelreVan.DrawObjects.ContainsKey("HighVolume16"));
			}
		}

		[Fact]
		public void PercentageModeMarksAHeavyBarWithOvalSoundAndLinesWhenTheAtrIsWide()
		{
			// A range of 8 puts bar 16's high at 104 and its low at 96; per the helper's comment,
			// this is wide enough for the 4-bar ATR to reach 3.
			PelreVan marked = Run(new PelreVan { DisplayHighVolumeAlert = true, DisplayHighVolumeAlertLines = true, VolumeAlertColor = Brushes.Coral, CircleOpacity = 30 }, ten, 8, 3000);

			Assert.Equal((16, "alert.wav"), Assert.Single(marked.Sounds));
			Ellipse oval = Assert.IsType<Ellipse>(marked.DrawObjects["HighVolume16"]);
			// The oval runs from one bar before to one bar after the heavy bar, from its low to
			// its high.
			Assert.Equal((15, 96.0, 17, 104.0), (oval.StartBar, oval.StartY, oval.EndBar, oval.EndY));
			Assert.Equal((Brushes.Coral, Brushes.Coral, 30), (oval.Brush, oval.AreaBrush, oval.AreaOpacity));
			Line top = Assert.IsType<Line>(marked.DrawObjects["Top16"]);
			Line bottom = Assert.IsType<Line>(marked.DrawObjects["Botton16"]);
			// Both lines start at the heavy bar and run five bars to the right, at its high and
			// its low; the bottom line's tag is spelled Botton.
			Assert.Equal((16, 104.0, 21, 104.0, Brushes.Coral), (top.StartBar, top.StartY, top.EndBar, top.EndY, top.Brush));
			Assert.Equal((16, 96.0, 21, 96.0, Brushes.Coral), (bottom.StartBar, bottom.StartY, bottom.EndBar, bottom.EndY, bottom.Brush));

			// With a range of 4, the heavy bar still gets its oval but no lines.
			PelreVan narrow = Run(new PelreVan { DisplayHighVolumeAlert = true, DisplayHighVolumeAlertLines = true }, ten, 4, 3000);
			Assert.Equal(new[] { "HighVolume16" }, narrow.DrawObjects.Keys);
		}

		[Fact]
		public void FixedLevelModeColoursByTheVolumeLevels()
		{
			(double Volume, Brush Expected)[] cases =
			{
				(900, Brushes.Gray), (1500, Brushes.Coral), (2500, Brushes.Olive), (4000, Brushes.Yellow), (6000, Brushes.Blue), (12000, Brushes.Maroon)
			};
			foreach ((double Volume, Brush Expected) c in cases)
			{
				PelreVan pelreVan = Run(new PelreVan { Percentage = false, UseNullBar = false, DisplayHighVolumeAlert = true }, ten, 2, c.Volume);

				Assert.All(Enumerable.Range(0, 16), bar => Assert.Null(BrushAt(pelreVan, bar)));
				Assert.Equal(c.Expected, BrushAt(pelreVan, 16));
				// In fixed-level mode, the sound and the oval come only with the two volumes above
				// 5000 in these cases.
				Assert.Equal(c.Volume > 5000, pelreVan.Sounds.Count == 1);
				Assert.Equal(c.Volume > 5000, pelreVan.DrawObjects.ContainsKey("HighVolume16"));
			}
		}

		[Fact]
		public void CandleWickOutlinesUpAndDownBars()
		{
			// No volumes follow the lead-in, so only bars 0 to 15 exist, and their closes are 99,
			// 100 and 101 in turn.
			PelreVan pelreVan = Run(new PelreVan { DisplayCandleWick = true }, ten, 2);

			// Bar 0 closes down at 99, bar 1 closes flat and bar 2 closes up at 101.
			Assert.Equal(new[] { Brushes.Red, null, Brushes.Green }, Enumerable.Range(0, 3).Select(bar => pelreVan.CandleOutlineBrushes[pelreVan.CurrentBar - bar]));
		}

		[Fact]
		public void OvalsWaitForTheActivationAfterTheMarketOpen()
		{
			// Heavy bars at 9:30 (bar 16), at 9:40 when the 10 minutes of activation end, and at 9:41.
			double[] volumes = Enumerable.Repeat(1000.0, 12).ToArray();
			// The first bar starts at 9:14, so bar 16 falls at 9:30 and indexes 10 and 11 land on
			// bars 26 and 27.
			volumes[0] = volumes[10] = volumes[11] = 6000;
			foreach (bool percentage in new[] { true, false })
			{
				PelreVan pelreVan = Run(new PelreVan { Percentage = percentage, DisplayHighVolumeAlert = true }, new DateTime(2024, 3, 4, 9, 14, 0), 2, volumes);

				// Every heavy bar plays a sound, even during the activation.
				Assert.Equal(new[] { 16, 26, 27 }, pelreVan.Sounds.Select(sound => sound.Bar));
				// Only bar 27, after the ten minutes, gets an oval, in both modes.
				Assert.Equal(new[] { "HighVolume27" }, pelreVan.DrawObjects.Keys);
			}
		}

		[Fact]
		public void SettingsCarryBrushesAsStringsAndRaiseLowValues()
		{
			PelreVan pelreVan = new PelreVan();
			// Each brush setting has a string twin whose name ends in Serialize.
			PropertyInfo[] twins = typeof(PelreVan).GetProperties().Where(property => property.Name.EndsWith("Serialize")).ToArray();
			Assert.Equal(9, twins.Length);
			foreach (PropertyInfo twin in twins)
			{
				// Drops the twin's first character and the nine-letter Serialize ending to find
				// the brush property's name.
				PropertyInfo brush = typeof(PelreVan).GetProperty(twin.Name.Substring(1, twin.Name.Length - 10));
				// Each twin is set to its own name, so the brush read back must carry that name;
				// the next two lines check the reverse direction.
				twin.SetValue(pelreVan, twin.Name);
				Assert.Equal(new Brush(twin.Name), brush.GetValue(pelreVan));
				brush.SetValue(pelreVan, new Brush(brush.Name));
				Assert.Equal(brush.Name, twin.GetValue(pelreVan));
			}

			foreach (string name in new[] { "Volume1", "Volume2", "Volume3", "Volume4", "Volume5", "CircleOpacity", "MarketOpenAlertActivation" })
			{
				typeof(PelreVan).GetProperty(name).SetValue(pelreVan, 0);
				// Integer settings set to 0 read back as 1.
				Assert.Equal(1, typeof(PelreVan).GetProperty(name).GetValue(pelreVan));
			}
			foreach (string name in new[] { "Volume11", "Volume22", "Volume33", "Volume44", "Volume55" })
			{
				typeof(PelreVan).GetProperty(name).SetValue(pelreVan, 0.0);
				// Double settings set to 0 read back as 0.01.
				Assert.Equal(0.01, typeof(PelreVan).GetProperty(name).GetValue(pelreVan));
			}
		}
	}
}
