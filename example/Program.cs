/*
 * Exits with 0 after printing, 1 when the indicator's defaults throw an InvalidOperationException,
 * and 2 for a usage error, an unknown indicator, a malformed or unknown setting, or a value that
 * fails validation. The order matters: the defaults run first so the settings can overwrite them,
 * the bars are all loaded before Run, and the output is read only afterwards, when CurrentBar
 * stands on the last bar. The output is a CSV table with one row per bar, followed by the
 * drawings, the sounds and the log entries.
 */
#region Using declarations
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using NinjaTrader.Cbi;
using NinjaTrader.Data;
using NinjaTrader.NinjaScript;
using NinjaTrader.NinjaScript.DrawingTools;
using NinjaTrader.NinjaScript.Indicators;
#endregion

// Plays the charting platform's part: creates an indicator by its name, applies the user's settings,
// runs it on a bars file and prints what it plotted, painted, drew, played and logged.
namespace Example
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			if (args.Length < 2)
				return Refuse("usage: <Indicator> <bars.csv> [Name=Value ...]");
			// Fixes the decimal point for double.Parse of the bars file, for Convert.ChangeType of
			// the settings and for the printed numbers, whatever the machine's culture is.
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			// Searches only the assembly that declares Indicator and matches the simple class name
			// exactly, so namespaces play no part; the first match wins.
			Type type = typeof(Indicator).Assembly.GetTypes().FirstOrDefault(candidate => candidate.IsSubclassOf(typeof(Indicator)) && candidate.Name == args[0]);
			if (type == null)
				return Refuse("No indicator is named " + args[0] + ".");
			Indicator indicator = (Indicator)Activator.CreateInstance(type);
			try
			{
				// SetDefaults can throw, as the stub's VendorLicense does for every licence; that
				// refusal is reported with exit code 1, apart from the usage errors.
				indicator.SetState(State.SetDefaults);
			}
			catch (InvalidOperationException refusal)
			{
				Console.Error.WriteLine(refusal.Message);
				return 1;
			}

			// Each setting as the platform's settings dialog takes it; brushes go through their string twins.
			Bars bars = new Bars();
			foreach (string setting in args.Skip(2))
			{
				// Splitting into at most two parts keeps any further '=' inside the value.
				string[] pair = setting.Split('=', 2);
				if (pair.Length < 2)
					return Refuse("A setting takes the form Name=Value: " + setting + ".");
				// InstrumentType belongs to the bars' instrument, not to the indicator; for
				// example, InstrumentType=CryptoCurrency makes VOL plot converted volumes.
				if (pair[0] == "InstrumentType")
				{
					bars.Instrument.MasterInstrument.InstrumentType = Enum.Parse<InstrumentType>(pair[1]);
					continue;
				}
				PropertyInfo property = type.GetProperty(pair[0]);
				if (property == null || !property.CanWrite)
					return Refuse(type.Name + " has no setting " + pair[0] + ".");
				// Enums are parsed by member name; everything else goes through
				// Convert.ChangeType, so a property whose type is not convertible from a string
				// makes this line throw.
				object value = property.PropertyType.IsEnum ? Enum.Parse(property.PropertyType, pair[1]) : Convert.ChangeType(pair[1], property.PropertyType);
				List<ValidationResult> errors = new List<ValidationResult>();
				// Checks the property's validation attributes before any assignment; only the
				// first error message is shown.
				if (!Validator.TryValidateProperty(value, new ValidationContext(indicator) { MemberName = property.Name }, errors))
					return Refuse(errors[0].ErrorMessage);
				property.SetValue(indicator, value);
			}

			// Skips the header row; each remaining row is expected to read time, open, high, low,
			// close, volume.
			foreach (string line in File.ReadLines(args[1]).Skip(1))
			{
				string[] fields = line.Split(',');
				// Every field after the time is parsed as a double, so numbers[0] to numbers[4]
				// are open, high, low, close and volume.
				double[] numbers = fields.Skip(1).Select(double.Parse).ToArray();
				bars.Add(DateTime.ParseExact(fields[0], "yyyy-MM-dd HH:mm", null), numbers[0], numbers[1], numbers[2], numbers[3], numbers[4]);
			}
			// Run moves the indicator through Configure, DataLoaded and Historical, updates it
			// once per bar from the oldest onwards, and ends in Terminated.
			indicator.Run(bars);

			Console.WriteLine(string.Join(",", new[] { "time", "volume" }.Concat(indicator.Plots.Select(plot => plot.Name)).Concat(new[] { "bar brush", "outline" })));
			for (int bar = 0; bar < bars.Count; bar++)
			{
				// Series are indexed by bars ago. After Run, CurrentBar is Count − 1, so with 5
				// bars, bar 1 is read at barsAgo 3.
				int barsAgo = indicator.CurrentBar - bar;
				IEnumerable<object> plotted = indicator.Plots.Select(plot => (object)plot.Values[barsAgo]);
				Console.WriteLine(string.Join(",", new object[] { bars.Times[bar].ToString("yyyy-MM-dd HH:mm"), bars.Volumes[bar] }.Concat(plotted).Concat(new object[] { indicator.BarBrushes[barsAgo], indicator.CandleOutlineBrushes[barsAgo] })));
			}
			// Prints every public field of the drawing except Tag, found by reflection, so any
			// field added to a drawing type appears here automatically.
			foreach (DrawingTool drawing in indicator.DrawObjects.Values)
				Console.WriteLine("drawing " + drawing.Tag + ": " + drawing.GetType().Name + string.Concat(drawing.GetType().GetFields().Where(field => field.Name != "Tag").Select(field => " " + field.Name + "=" + field.GetValue(drawing))));
			foreach ((int Bar, string File) sound in indicator.Sounds)
				Console.WriteLine("sound at bar " + sound.Bar + ": " + sound.File);
			foreach ((string Message, LogLevel Level) entry in indicator.LogEntries)
				Console.WriteLine("log " + entry.Level + ": " + entry.Message);
			return 0;
		}

		/// <summary>
		/// All refusals share exit code 2, unlike the defaults' exception in Main, which returns 1.
		/// </summary>
		private static int Refuse(string message)
		{
			Console.Error.WriteLine(message);
			return 2;
		}
	}
}
