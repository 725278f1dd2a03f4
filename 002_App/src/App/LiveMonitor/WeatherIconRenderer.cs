/*
 * Draws an animated weather icon for a numeric code into a rectangle. It layers sun or moon, a
 * drifting cloud, falling streaks and a bolt according to code ranges, and time drives the motion.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Localization;

namespace App.LiveMonitor
{
  internal static class WeatherIconRenderer
  {
    /// <summary>
    /// Code 0 draws only the sun or moon; codes 1 and 2 shift it left by 17% of the width to leave
    /// room for the cloud. Any code above 0 draws the cloud, which sways up to 1.1 px with the sine
    /// of time.
    /// </summary>
    public static void DrawWeatherIcon(Graphics graphics, RectangleF art, int code, bool day, double time)
    {
      TextPainter.ReportOccupied(graphics, art);
      if (code <= 2)
      {
        float shift = code == 0 ? 0 : -art.Width * 0.17f;
        IconPainter.DrawIcon(graphics, day ? StringTable.SunIcon() : StringTable.MoonIcon(), new RectangleF(art.X + shift, art.Y, art.Width, art.Height), day ? Color.FromArgb(255, 210, 104) : Color.FromArgb(174, 193, 255), 1.7f);
      }
      if (code > 0)
      {
        float drift = (float)(Math.Sin(time * 0.9) * 1.1);
        IconPainter.DrawIcon(graphics, StringTable.CachedString366(), new RectangleF(art.X + drift, art.Y + art.Height * 0.12f, art.Width, art.Height * 0.8f), Color.FromArgb(171, 205, 239), 1.7f);
      }

      // Codes 51 to 86 add three streaks, white for 71 to 77 and blue otherwise. Each streak
      // slides 5 px down over a cycle of about 0.91 time units, staggered by 0.28 of a cycle; for
      // example, time 2.0 and drop 1 give (2.2 + 0.28) mod 1 = 0.48, a 2.4 px shift.
      if (code >= 51 && code <= 86)
      {
        for (int drop = 0; drop < 3; drop++)
        {
          float offset = (float)(((time * 1.1) + drop * 0.28) % 1.0);
          using (Pen pen = new Pen(TextPainter.ApplyAlpha(code >= 71 && code <= 77 ? Color.White : Color.FromArgb(89, 171, 255)), 1.5f))
            graphics.DrawLine(pen, art.X + art.Width * (0.3f + drop * 0.21f), art.Bottom - 5 + offset * 5, art.X + art.Width * (0.26f + drop * 0.21f), art.Bottom - 2 + offset * 5);
        }
      }

      // Codes 95 and above add a zigzag bolt that reaches 3 px below the rectangle.
      if (code >= 95)
      {
        using (Pen pen = new Pen(TextPainter.ApplyAlpha(Color.FromArgb(255, 218, 93)), 2f))
          graphics.DrawLines(pen, new PointF[] { new PointF(art.X + art.Width * 0.54f, art.Y + art.Height * 0.58f), new PointF(art.X + art.Width * 0.40f, art.Y + art.Height * 0.85f), new PointF(art.X + art.Width * 0.60f, art.Y + art.Height * 0.80f), new PointF(art.X + art.Width * 0.46f, art.Bottom + 3) });
      }
    }
  }
}
