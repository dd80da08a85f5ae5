/*
 * Computes a smoothed true range for each bar and writes it to one plot. OnStateChange registers
 * the plot and the default Period of 14. OnBarUpdate builds each value from the previous one. The
 * generated ATR(period) method gives other scripts a cached instance with Period set.
 */
#region Using declarations
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Windows.Media;
using System.Xml.Serialization;

using NinjaTrader.Cbi;
using NinjaTrader.Data;
using NinjaTrader.NinjaScript.Indicators;
#endregion

//This namespace holds Indicators in this folder and is required. Do not change it. 
namespace NinjaTrader.NinjaScript.Indicators
{
    /// <summary>
    /// Defines a volatility indicator which is a derivative of the Average True Range indicator
    /// </summary>
    public class ATR : Indicator
    {
        protected override void OnStateChange()
        {
            if (State == State.SetDefaults)
            {
                Description = NinjaTrader.Custom.Resource.NinjaScriptIndicatorDescriptionATR;
                Name        = NinjaTrader.Custom.Resource.NinjaScriptIndicatorNameATR;

                IsSuspendedWhileInactive    = true;

                Period                  = 14;

                AddPlot(Brushes.DarkCyan,     NinjaTrader.Custom.Resource.NinjaScriptIndicatorNameATR);
            }
        }

        protected override void OnBarUpdate()
        {
          double high0 = High[0];
          double low0 = Low[0];

          // The first bar has no prior close, so its value is just high minus low and no smoothing
          // is done.
          if (CurrentBar == 0)
          {
            Value[0] = high0 - low0;
            return;
          }

          double close1 = Close[1];

          // True range is the largest of three spans: the bar's own range, and the distance from
          // the prior close to the high and to the low.
          var tr = Math.Max(Math.Abs(low0 - close1), Math.Max(high0 - low0, Math.Abs(high0 - close1)));
          // The divisor grows with the bar count until it reaches Period, so early values are
          // plain running averages. With Period 14 on bar 2, n is 3 and Value is (2 × previous +
          // tr) / 3; from bar 13 on, n stays 14.
          Value[0] = ((Math.Min(CurrentBar + 1, Period) - 1) * Value[1] + tr) / Math.Min(CurrentBar + 1, Period);
        }

        #region Properties
		[NinjaScriptProperty]
		[Range(1, int.MaxValue)]
		[Display(ResourceType = typeof(NinjaTrader.Custom.Resource), Name = "Period", GroupName = "NinjaScriptParameters", Order = 0)]
		public int Period
		{ get; set; }
        #endregion
    }
}

#region NinjaScript generated code. Neither change nor remove.

namespace NinjaTrader.NinjaScript.Indicators
{
	public partial class Indicator : NinjaTrader.NinjaScript.IndicatorBase
	{
		public ATR ATR(int period)
		{
			return CacheIndicator<ATR>(indicator => indicator.Period = period, period);
		}
	}
}

#endregion
