/*
 * Publishes each bar's volume as a bar-style plot in its own panel, with a zero line. For crypto
 * instruments the raw count is converted through Globals.ToCryptocurrencyVolume. It is meant for
 * bar-close calculation: with OnPriceChange it shows an on-chart notice and writes an error to the
 * log when the Historical state is reached. The generated VOL() method is how other scripts, such
 * as the volume-tier indicator, read this series.
 */
#region Using declarations
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Windows.Media;
using System.Xml.Serialization;

using NinjaTrader.Cbi;
using NinjaTrader.Core;
using NinjaTrader.Data;
using NinjaTrader.Gui;
using NinjaTrader.NinjaScript.DrawingTools;
using NinjaTrader.NinjaScript.Indicators;
#endregion

//This namespace holds Indicators in this folder and is required. Do not change it. 
namespace NinjaTrader.NinjaScript.Indicators
{
    /// <summary>
    /// Volume displayed as a histogram in the separate panel.
    /// </summary>
    public class VOL : Indicator
    {
        protected override void OnStateChange()
        {
            if (State == State.SetDefaults)
            {
                Description                                 = NinjaTrader.Custom.Resource.NinjaScriptIndicatorDescriptionVOL;
                Name                                        = NinjaTrader.Custom.Resource.NinjaScriptIndicatorNameVOL;
                // Zero bars required, so volume plots from the very first bar.
                BarsRequiredToPlot                          = 0;
                Calculate                                   = Calculate.OnBarClose;
                DrawOnPricePanel                            = false;
                IsSuspendedWhileInactive                    = true;
                AddPlot(new Stroke(Brushes.DodgerBlue, 2), PlotStyle.Bar, NinjaTrader.Custom.Resource.VOLVolume);
                AddLine(Brushes.DarkGray, 0, NinjaTrader.Custom.Resource.NinjaScriptIndicatorZeroLine);
            }
            else if (State == State.Historical && Calculate == Calculate.OnPriceChange)
            {
                // The notice is pinned at the bottom right using TextPosition, and the same
                // message also goes to the log as an error.
                Draw.TextFixed(this, "NinjaScriptInfo", String.Format(NinjaTrader.Custom.Resource.NinjaScriptOnPriceChangeError, Name), TextPosition.BottomRight);
                Log(String.Format(NinjaTrader.Custom.Resource.NinjaScriptOnPriceChangeError, Name), LogLevel.Error);
            }
        }

        protected override void OnBarUpdate()
        {
            // Volume[0] is cast to long before the crypto conversion; other instrument types store
            // the volume unchanged.
            Value[0] = Instrument.MasterInstrument.InstrumentType == InstrumentType.CryptoCurrency
                           ? Globals.ToCryptocurrencyVolume((long)Volume[0])
                           : Volume[0];
        }
    }
}

#region NinjaScript generated code. Neither change nor remove.

namespace NinjaTrader.NinjaScript.Indicators
{
	public partial class Indicator : NinjaTrader.NinjaScript.IndicatorBase
	{
		public VOL VOL()
		{
			// Takes no parameters, so callers get the instance through CacheIndicator with nothing
			// to configure.
			return CacheIndicator<VOL>(indicator => { });
		}
	}
}

#endregion
