/*
 * Picks an accent colour from an image. It shrinks the image to 36x36 and groups visible,
 * saturated pixels into 24 hue buckets of 15 degrees, weighting each pixel by its saturation. It
 * then brightens the average colour of the heaviest bucket. Blend and Lighten mix colours
 * linearly, with the amount clamped to the range 0 to 1.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace App.LiveMonitor
{
	static class ColorExtractor
	{
		public static Color DominantColor(Image image)
		{
			if(image == null)
				return Color.FromArgb(70,150,255);
			const int size = 36;
			double[] weights = new double[24],reds = new double[24],greens = new double[24],blues = new double[24];
			double graySum = 0;
			int grayCount = 0;
			using(Bitmap sample = new Bitmap(size,size))
			{
				using(Graphics graphics = Graphics.FromImage(sample))
					graphics.DrawImage(image,0,0,size,size);
				for(int y = 0;y < size;y++)
				for(int x = 0;x < size;x++)
				{
					Color pixel = sample.GetPixel(x,y);
					float saturation = pixel.GetSaturation(),brightness = pixel.GetBrightness();
					// Mostly transparent, near-black and near-white pixels are ignored, and
					// low-saturation pixels are counted only as gray.
					if(pixel.A < 150 || brightness < .07 || brightness > .94)
						continue;
					if(saturation < .16)
					{
						graySum += (pixel.R + pixel.G + pixel.B) / 3d;
						grayCount++;
						continue;
					}
					int bucket = Math.Min(23,(int)(pixel.GetHue()/15));
					double weight = .35 + saturation*.65;
					weights[bucket] += weight;
					reds[bucket] += pixel.R*weight;
					greens[bucket] += pixel.G*weight;
					blues[bucket] += pixel.B*weight;
				}
			}
			int best = 0;
			for(int bucket = 1;bucket < 24;bucket++)
				if(weights[bucket] > weights[best])
					best = bucket;
			// Below a total weight of 2 no hue dominates, so the result is the null-image colour
			// when no gray pixel was seen, and a neutral gray otherwise.
			if(weights[best] < 2)
				return grayCount <= 0 ? Color.FromArgb(70,150,255) : Color.FromArgb(170,180,193);
			double red = reds[best]/weights[best],green = greens[best]/weights[best],blue = blues[best]/weights[best],peak = Math.Max(red,Math.Max(green,blue));
			// Scales the peak channel to 215, by at most 2.4x: an average of (100,50,20) gives
			// scale 2.15 and the colour (215,107,43).
			double scale = Math.Min(2.4,215/Math.Max(1,peak));
			return Color.FromArgb((int)Math.Min(245,red*scale),(int)Math.Min(245,green*scale),(int)Math.Min(245,blue*scale));
		}
		public static Color Blend(Color from,Color to,double amount)
		{
			amount = Math.Max(0,Math.Min(1,amount));
			return Color.FromArgb((int)(from.R+(to.R-from.R)*amount),(int)(from.G+(to.G-from.G)*amount),(int)(from.B+(to.B-from.B)*amount));
		}
		public static Color Lighten(Color color) { return Blend(color,Color.White,.33); }
	}
}
