/*
 * Fetches a weather forecast over HTTP and keeps the current conditions and up to six upcoming
 * hours as display strings and HourForecast entries. LoadAsync runs the request on the thread
 * pool, then after the await hands the JSON dictionary to ApplyForecast and ParseHours, which fill
 * the fields. A generation counter ensures only the newest load writes results or clears Busy.
 * DescribeCode maps a weather code to a text by range.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using Localization;

namespace App.LiveMonitor
{
  public sealed class HourForecast
  {
    public DateTime Time;
    public double Temperature;
    public int Code;
    public int Rain;
    public bool Day;
  }

  public class WeatherReport
  {
    public string Temperature = StringTable.UnknownTemperature();
    public string Description = StringTable.CachedString298();
    public string Updated = StringTable.CachedString3();
    public string Wind = StringTable.CachedString3();
    public bool Day = true;
    public List<HourForecast> Hours = new List<HourForecast>();
    public int Code;
    public bool Busy;
    /// <summary>
    /// Raised by each LoadAsync call; a call whose number is no longer current discards its result.
    /// </summary>
    private int Generation;

    /// <summary>
    /// Without coordinates it resets the display to defaults and makes no request. Otherwise it
    /// shows StringTable.CachedString299() only before any load has succeeded, and fetches with
    /// 10-second timeouts. On any failure, including an unknown time zone ID or a missing key, it
    /// writes an error text that depends on whether an earlier load succeeded.
    /// </summary>
    public async Task LoadAsync(AppSettings settings)
    {
      int generation = ++Generation;
      string latitude = settings.Latitude;
      string longitude = settings.Longitude;
      string zone = settings.Zone;

      if (string.IsNullOrWhiteSpace(latitude) || string.IsNullOrWhiteSpace(longitude))
      {
        Temperature = StringTable.UnknownTemperature();
        Description = StringTable.CachedString298();
        Updated = StringTable.CachedString3();
        Hours.Clear();
        Busy = false;
        return;
      }

      Busy = true;
      if (Updated.Length == 0)
        Description = StringTable.CachedString299();
      try
      {
        Dictionary<string, object> data = await Task.Run(() =>
        {
          // This setting is process-wide and affects every later request made through
          // ServicePointManager.
          ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
          string request = StringTable.WeatherForecastRequest() + Uri.EscapeDataString(latitude) + StringTable.WeatherLongitudeParameter() + Uri.EscapeDataString(longitude) + StringTable.WeatherForecastSuffix();
          HttpWebRequest http = (HttpWebRequest)WebRequest.Create(request);
          http.Timeout = 10000;
          http.ReadWriteTimeout = 10000;
          using (WebResponse response = http.GetResponse())
          using (StreamReader reader = new StreamReader(response.GetResponseStream()))
          {
            return new JavaScriptSerializer().DeserializeObject(reader.ReadToEnd()) as Dictionary<string, object>;
          }
        });
        // A newer call started while this one waited, so this data is dropped and the newer call
        // owns Busy.
        if (generation != Generation)
          return;
        ApplyForecast(data, TimeZoneInfo.FindSystemTimeZoneById(zone));
        Updated = StringTable.WeatherUpdatePrefix() + settings.Now.ToString(StringTable.CachedString198());
      }
      catch
      {
        if (generation == Generation)
          Description = Updated.Length > 0 ? StringTable.ClassificationRefreshFailed() : StringTable.CachedString300();
      }
      finally
      {
        if (generation == Generation)
          Busy = false;
      }
    }

    /// <summary>
    /// Missing keys or values of the wrong type throw here; LoadAsync turns that into its error
    /// description.
    /// </summary>
    public void ApplyForecast(Dictionary<string, object> data, TimeZoneInfo zone)
    {
      Dictionary<string, object> current = (Dictionary<string, object>)data[StringTable.WeatherKeyCurrent()];
      Temperature = Convert.ToDouble(current[StringTable.WeatherKeyTemperature()]).ToString(StringTable.CachedString316(), CultureInfo.InvariantCulture) + StringTable.CachedString317();
      Code = Convert.ToInt32(current[StringTable.WeatherKeyCode()]);
      Day = Convert.ToInt32(current[StringTable.WeatherKeyIsDay()]) == 1;
      Description = DescribeCode(Code);
      Wind = Convert.ToDouble(current[StringTable.WeatherKeyWind()]).ToString(StringTable.CachedString316(), CultureInfo.InvariantCulture) + StringTable.WindUnitSuffix();
      Hours = ParseHours((Dictionary<string, object>)data[StringTable.WeatherKeyHourly()], Convert.ToDouble(current[StringTable.WeatherKeyTimestamp()]), zone);
    }

    /// <summary>
    /// Reads the hourly arrays as parallel lists by index and keeps the first six entries at or
    /// after currentUnix, converting Unix seconds into the given zone. With currentUnix 1000 and
    /// times 900, 1000 and 4600, the first is skipped and the other two are kept. An array shorter
    /// than times throws once an index past its end is read.
    /// </summary>
    public static List<HourForecast> ParseHours(Dictionary<string, object> hourly, double currentUnix, TimeZoneInfo zone)
    {
      List<HourForecast> output = new List<HourForecast>();
      object[] times = (object[])hourly[StringTable.WeatherKeyTimestamp()], temperatures = (object[])hourly[StringTable.WeatherKeyTemperature()], codes = (object[])hourly[StringTable.WeatherKeyCode()], rain = (object[])hourly[StringTable.WeatherKeyRain()], day = (object[])hourly[StringTable.WeatherKeyIsDay()];
      for (int i = 0; i < times.Length && output.Count < 6; i++)
      {
        double instant = Convert.ToDouble(times[i]);
        if (instant >= currentUnix)
          output.Add(new HourForecast { Time = TimeZoneInfo.ConvertTimeFromUtc(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(instant), zone), Temperature = Convert.ToDouble(temperatures[i]), Code = Convert.ToInt32(codes[i]), Rain = Convert.ToInt32(rain[i]), Day = Convert.ToInt32(day[i]) == 1 });
      }
      return output;
    }

    /// <summary>
    /// Checks ascending upper bounds, so each branch covers the range just above the previous one.
    /// For example, 61 passes the 57 check and returns StringTable.CachedString293(), negative
    /// codes return StringTable.CachedString290(), and codes above 86 return the last text.
    /// </summary>
    public static string DescribeCode(int code)
    {
      if (code == 0) return StringTable.CachedString289();
      if (code <= 3) return StringTable.CachedString290();
      if (code <= 48) return StringTable.CachedString291();
      if (code <= 57) return StringTable.CachedString292();
      if (code <= 67) return StringTable.CachedString293();
      if (code <= 77) return StringTable.CachedString294();
      if (code <= 82) return StringTable.CachedString295();
      if (code <= 86) return StringTable.CachedString296();
      return StringTable.CachedString297();
    }
  }
}
