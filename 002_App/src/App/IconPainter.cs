/*
 * Paints vector artwork with GDI+ onto a Graphics object that the caller supplies: named line
 * icons, a block logo, a soft glow, an animated gauge, a badge, a tag outline and cover-cropped
 * images. The drawing methods that place artwork in a rectangle save the Graphics state, map a
 * fixed design grid onto that rectangle, draw, and restore the state, so callers keep their own
 * transform and clip. The grid is 24 units for icons, 72 by 24 for the logo and 48 for the badge.
 * DrawIcon, DrawLogo and DrawImageCover route their color or opacity through TextPainter's alpha,
 * and DrawIcon and DrawImageCover also pass their bounds to TextPainter.ReportOccupied. The static
 * color fields at the end form a shared palette that the icon, gauge and badge code reads.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using App.LiveMonitor;
using Localization;

namespace App
{
    static class IconPainter
    {
        /// <summary>
        /// Convenience overload that forwards to the full DrawGlow with a fixed blue glow color.
        /// </summary>
        static public void DrawGlow(Graphics g, float width, float baseline, double time, float intensity)
        {
            DrawGlow(g, width, baseline, time, intensity, Color.FromArgb(48, 135, 255));
        }

        /// <summary>
        /// Fills a horizontal ellipse centered on the baseline with a radial gradient that fades
        /// from a translucent center to fully transparent at the edge. The ellipse sways left and
        /// right as time advances. Example: width 200 and time 0 give radius 76 and centerX 100, so
        /// the ellipse spans x 24 to 176 and is 69.92 units tall.
        /// </summary>
        static public void DrawGlow(Graphics g, float width, float baseline, double time, float intensity, Color color)
        {
            // Any intensity below .001 returns before anything is allocated or drawn, and this
            // includes negative values. Because of this early exit, the alpha computed below is
            // never negative.
            if (intensity < .001) return;
            float radius = width * .38f;
            // The sine term keeps centerX between 33% and 67% of the width. One full sway takes
            // 2π/2.3, which is about 2.73 units of time.
            float centerX = width * (.5f + (float)Math.Sin(time * 2.3) * .17f);
            // The top is baseline minus 0.46 radius and the height is 0.92 radius, so the
            // ellipse's vertical center sits exactly on the baseline.
            RectangleF bounds = new RectangleF(centerX - radius, baseline - radius * .46f, radius * 2f, radius * .92f);
            using (GraphicsPath path = new GraphicsPath())
            {
                path.AddEllipse(bounds);
                using (PathGradientBrush brush = new PathGradientBrush(path))
                {
                    // The gradient's bright point sits 6 units above the ellipse center, which
                    // lifts the glow slightly.
                    brush.CenterPoint = new PointF(centerX, baseline - 6f);
                    // Center alpha is intensity times 100, capped at 100. For example, intensity
                    // 0.5 gives alpha 50, and any intensity of 1 or more gives 100.
                    brush.CenterColor = Color.FromArgb((int)(Math.Min(1f, intensity) * 100), color.R, color.G, color.B);
                    // Surround colors use alpha 0, so the fill fades out completely at the ellipse
                    // outline and leaves no hard edge.
                    brush.SurroundColors = new Color[] {
                        Color.FromArgb(0, color)
                    };
                    g.FillPath(brush, path);
                }
            }
        }

        /// <summary>
        /// Sets antialiasing, grid-fit antialiased text, bicubic image scaling and high-quality
        /// pixel offset on the Graphics. These settings stay in effect for every later draw call on
        /// that Graphics until something changes them.
        /// </summary>
        static public void ApplyHighQualityRendering(Graphics g)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.PixelOffsetMode = PixelOffsetMode.HighQuality;
        }

        /// <summary>
        /// Passes the settings and both text variants straight to ZoneCatalog.LocalizeForLanguage
        /// and returns its result unchanged.
        /// </summary>
        static public string ResolveText(AppSettings settings, string text, string localText)
        {
            return ZoneCatalog.LocalizeForLanguage(settings, text, localText);
        }

        /// <summary>
        /// Draws the image so that it fully covers the bounds, keeping its aspect ratio. Any
        /// overflow is cropped equally from both sides, and the result is clipped to a rounded
        /// rectangle. A null image returns at once, before the bounds are reported.
        /// </summary>
        static public void DrawImageCover(Graphics g, Image image, RectangleF bounds, float opacity = 1f, float radius = 15f)
        {
            if (image == null) return;
            TextPainter.ReportOccupied(g, bounds);
            // The state is saved before SetClip, so the Restore at the end removes both the
            // rounded clip and any other changes made here.
            GraphicsState state = g.Save();
            using (GraphicsPath clip = TextPainter.CreateRoundedPath(bounds, radius))
            {
                // Intersect mode combines the rounded shape with the caller's existing clip
                // instead of replacing it.
                g.SetClip(clip, CombineMode.Intersect);
            }
            using (ImageAttributes attributes = new ImageAttributes())
            {
                ColorMatrix matrix = new ColorMatrix();
                // Matrix33 scales each pixel's alpha. The requested opacity is multiplied by
                // TextPainter.Alpha and clamped to the range 0 to 1. For example, opacity 0.8 with
                // Alpha 0.5 draws at 40%.
                matrix.Matrix33 = Math.Max(0f, Math.Min(1f, opacity * TextPainter.Alpha));
                attributes.SetColorMatrix(matrix);
                // Taking the larger of the two ratios is what makes the image cover the bounds
                // rather than fit inside them. Example: bounds 300×100 and a 600×600 image give
                // ratios 0.5 and 0.1667, so scale is 0.5.
                float scale = Math.Max(bounds.Width / image.Width, bounds.Height / image.Height);
                // These give the size of the source region that maps onto the bounds. Continuing
                // the example, the source region is 600×200 pixels.
                float sourceWidth = bounds.Width / scale;
                float sourceHeight = bounds.Height / scale;
                // The source region is centered in the image. In the example its top is
                // (600−200)/2 = 200, so only the middle band of the image is shown.
                g.DrawImage(image, Rectangle.Round(bounds), (image.Width - sourceWidth) / 2f, (image.Height - sourceHeight) / 2f, sourceWidth, sourceHeight, GraphicsUnit.Pixel, attributes);
            }
            g.Restore(state);
        }

        /// <summary>
        /// Draws the icon chosen by name inside a 24×24 design grid that is stretched to fill the
        /// bounds. An unrecognized name falls through every branch and draws nothing, although the
        /// bounds are still reported.
        /// </summary>
        static public void DrawIcon(Graphics g, string name, RectangleF bounds, Color color, float strokeWidth = 1.7f)
        {
            TextPainter.ReportOccupied(g, bounds);
            // The color is passed through ApplyAlpha once here, and both the shared pen and the
            // shared brush are built from that result.
            color = TextPainter.ApplyAlpha(color);
            GraphicsState state = g.Save();
            // Translating and then scaling means every coordinate below is in grid units. For
            // example, bounds of 48×48 give a scale of 2, so the default 1.7 stroke renders about
            // 3.4 pixels wide.
            g.TranslateTransform(bounds.X, bounds.Y);
            g.ScaleTransform(bounds.Width / 24f, bounds.Height / 24f);
            Pen pen = new Pen(color, strokeWidth) { StartCap = LineCap.Round, EndCap = LineCap.Round, LineJoin = LineJoin.Round};
            using (pen)
            using (SolidBrush brush = new SolidBrush(color))
            {
                // Three filled petals plus an enclosing circle. Each petal is a closed shape made
                // from three Bézier segments that start and end at (-1,-9).
                if (name == StringTable.CachedString211())
                {
                    for (int i = 0; i < 3; i++)
                    {
                        // Each petal saves and restores its own state, so the rotations do not
                        // accumulate. The rotations are 0, 120 and 240 degrees about the grid
                        // center (12,12).
                        GraphicsState petalState = g.Save();
                        g.TranslateTransform(12, 12);
                        g.RotateTransform(i * 120);
                        using (GraphicsPath petal = new GraphicsPath())
                        {
                            petal.AddBezier(-1, -9, -8, -10, -11, -3, -7, 2);
                            petal.AddBezier(-7, 2, -8, -4, -2, -6, 2, -3);
                            petal.AddBezier(2, -3, 3, -7, 1, -9, -1, -9);
                            g.FillPath(brush, petal);
                        }
                        g.Restore(petalState);
                    }
                    g.DrawEllipse(pen, 1, 1, 22, 22);
                }
                else if (name == StringTable.CachedString577())
                {
                    // A vertical stroke ending in a downward chevron at (12,15), drawn above an
                    // open tray with its corners at y 16 to 21.
                    g.DrawLine(pen, 12, 3, 12, 15);
                    g.DrawLines(pen, new PointF[] {
                        new PointF(7, 10),
                        new PointF(12, 15),
                        new PointF(17, 10)
                    });
                    g.DrawLines(pen, new PointF[] {
                        new PointF(4, 16),
                        new PointF(4, 21),
                        new PointF(20, 21),
                        new PointF(20, 16)
                    });
                }
                else if (name == StringTable.CachedString214())
                {
                    // Eight segments form four corner brackets around the grid, leaving gaps from
                    // 9 to 15 on each side. A circle of diameter 8 is centered at (12,12).
                    g.DrawLine(pen, 2, 9, 2, 3);
                    g.DrawLine(pen, 2, 3, 9, 3);
                    g.DrawLine(pen, 15, 3, 22, 3);
                    g.DrawLine(pen, 22, 3, 22, 9);
                    g.DrawLine(pen, 22, 15, 22, 21);
                    g.DrawLine(pen, 22, 21, 15, 21);
                    g.DrawLine(pen, 9, 21, 2, 21);
                    g.DrawLine(pen, 2, 21, 2, 15);
                    g.DrawEllipse(pen, 8, 8, 8, 8);
                }
                else if (name == StringTable.CachedString365())
                {
                    // A rounded 14×17 outline with a filled rounded tab across its top edge and
                    // two horizontal lines of different lengths inside.
                    using (GraphicsPath body = TextPainter.CreateRoundedPath(new RectangleF(5, 5, 14, 17), 2))
                    {
                        g.DrawPath(pen, body);
                    }
                    using (GraphicsPath clip = TextPainter.CreateRoundedPath(new RectangleF(8, 2, 8, 5), 1.5f))
                    {
                        g.FillPath(brush, clip);
                    }
                    g.DrawLine(pen, 8, 12, 16, 12);
                    g.DrawLine(pen, 8, 16, 14, 16);
                }
                else if (name == StringTable.CachedString167())
                {
                    using (GraphicsPath path = new GraphicsPath())
                    {
                        // This closed outline has its top edge raised between x 3 and 10, with a
                        // slant back down to y 7 at x 13. A separate line at y 10 crosses the full
                        // width of the outline.
                        path.AddLines(new PointF[] {
                            new PointF(3, 7),
                            new PointF(3, 4),
                            new PointF(10, 4),
                            new PointF(13, 7),
                            new PointF(21, 7),
                            new PointF(21, 21),
                            new PointF(3, 21),
                            new PointF(3, 7)
                        });
                        g.DrawPath(pen, path);
                    }
                    g.DrawLine(pen, 3, 10, 21, 10);
                }
                else if (name == StringTable.CachedString578())
                {
                    // A rounded frame with a divider at y 8. The one-unit segment at y 5 renders
                    // as a short dash because the pen caps are round.
                    using (GraphicsPath frame = TextPainter.CreateRoundedPath(new RectangleF(2, 3, 20, 17), 3))
                    {
                        g.DrawPath(pen, frame);
                    }
                    g.DrawLine(pen, 2, 8, 22, 8);
                    g.DrawLine(pen, 7, 5, 8, 5);
                }
                else if (name == StringTable.CachedString202())
                {
                    using (GraphicsPath path = new GraphicsPath())
                    {
                        // Two mirrored Béziers join (2,12) to (22,12) above and below to form a
                        // pointed oval. A circle of diameter 6 sits at the center.
                        path.AddBezier(2, 12, 7, 4, 17, 4, 22, 12);
                        path.AddBezier(22, 12, 17, 20, 7, 20, 2, 12);
                        g.DrawPath(pen, path);
                    }

                    g.DrawEllipse(pen, 9, 9, 6, 6);
                }
                else if (name == StringTable.CachedString172() || name == StringTable.CachedString173())
                {
                    // Both names share this outline, which is two Béziers meeting at (12,5) and
                    // closed by a base line at y 17. A short stem sits above it and a small arc
                    // below it.
                    using (GraphicsPath path = new GraphicsPath())
                    {
                        path.AddBezier(5, 17, 8, 14, 5, 5, 12, 5);
                        path.AddBezier(12, 5, 19, 5, 16, 14, 19, 17);
                        path.AddLine(19, 17, 5, 17);
                        g.DrawPath(pen, path);
                    }

                    // With the y axis pointing down, angles 0 to 180 sweep the lower half, so this
                    // arc hangs below the base line.
                    g.DrawArc(pen, 10, 17, 4, 4, 0, 180);
                    g.DrawLine(pen, 12, 3, 12, 5);
                    // Only the second of the two names adds the diagonal slash across the whole
                    // grid.
                    if (name == StringTable.CachedString173()) g.DrawLine(pen, 3, 3, 21, 21);
                }
                else if (name == StringTable.CachedString516())
                {
                    // Angles 180 to 360 draw the upper half of the 10×13 ellipse as an arch above
                    // the rounded body. A small filled dot sits inside the body.
                    g.DrawArc(pen, 7, 3, 10, 13, 180, 180);
                    using (GraphicsPath body = TextPainter.CreateRoundedPath(new RectangleF(5, 10, 14, 11), 3))
                    {
                        g.DrawPath(pen, body);
                    }

                    g.FillEllipse(brush, 10.7f, 14, 2.6f, 2.6f);
                }
                else if (name == StringTable.CachedString208())
                {
                    // Eight radial ticks spaced π/4 apart run from radius 8 to radius 10 around
                    // (12,12). For example, i = 2 gives the angle π/2 and a tick from (12,20) to
                    // (12,22).
                    for (int i = 0; i < 8; i++)
                    {
                        double angle = i * Math.PI / 4;
                        g.DrawLine(pen, 12 + (float)Math.Cos(angle) * 8, 12 + (float)Math.Sin(angle) * 8, 12 + (float)Math.Cos(angle) * 10, 12 + (float)Math.Sin(angle) * 10);
                    }

                    g.DrawEllipse(pen, 4.5f, 4.5f, 15, 15);
                    g.DrawEllipse(pen, 9, 9, 6, 6);
                }
                else if (name == StringTable.CachedString197() || name == StringTable.CachedString232())
                {
                    // A single chevron. With forward true the apex is at x 15 and it points right;
                    // otherwise the apex is at x 9 and it points left.
                    bool forward = name == StringTable.CachedString232();
                    g.DrawLines(pen, new PointF[] {
                        new PointF(forward ? 9 : 15, 6),
                        new PointF(forward ? 15 : 9, 12),
                        new PointF(forward ? 9 : 15, 18)
                    });
                }
                else if (name == StringTable.CachedString361() || name == StringTable.CachedString362())
                {
                    // Two filled triangles, starting at x 3 and at x 12. Forward gives
                    // (3,5),(12,12),(3,19) and (12,5),(21,12),(12,19). The other direction uses
                    // 24−x and 15−x, which mirrors both triangles about x = 12.
                    bool forward = name == StringTable.CachedString362();
                    for (int i = 0; i < 2; i++)
                    {
                        using (GraphicsPath arrow = new GraphicsPath())
                        {
                            float x = 3 + i * 9;
                            arrow.AddLines(forward ? new PointF[] {
                                new PointF(x, 5),
                                new PointF(x + 9, 12),
                                new PointF(x, 19)
                            } : new PointF[] {
                                new PointF(24 - x, 5),
                                new PointF(15 - x, 12),
                                new PointF(24 - x, 19)
                            });
                            // Closing the figure makes each three-point polyline a filled
                            // triangle.
                            arrow.CloseFigure();
                            g.FillPath(brush, arrow);
                        }
                    }
                }
                else if (name == StringTable.CachedString380())
                {
                    // A single filled triangle that points right, with its apex at (19,12).
                    g.FillPolygon(brush, new PointF[] {
                        new PointF(8, 5),
                        new PointF(19, 12),
                        new PointF(8, 19)
                    });
                }
                else if (name == StringTable.CachedString381())
                {
                    // Two 4×14 bars with a 4-unit gap between them, from x 10 to 14. The color
                    // passed here has already been through ApplyAlpha.
                    TextPainter.FillRoundedRect(g, new RectangleF(6, 5, 4, 14), color, 1f);
                    TextPainter.FillRoundedRect(g, new RectangleF(14, 5, 4, 14), color, 1f);
                }
                else if (name == StringTable.CachedString101())
                {
                    // Two crossing diagonals between (7,7) and (17,17).
                    g.DrawLine(pen, 7, 7, 17, 17);
                    g.DrawLine(pen, 17, 7, 7, 17);
                }
                else if (name == StringTable.CachedString234() || name == StringTable.CachedString579())
                {
                    // The horizontal bar is always drawn. Only the first name adds the vertical
                    // bar, turning the shape into a cross.
                    g.DrawLine(pen, 6, 12, 18, 12);
                    if (name == StringTable.CachedString234()) g.DrawLine(pen, 12, 6, 12, 18);
                }
                else if (name == StringTable.CachedString580())
                {
                    // A circle of diameter 10 with the same eight ticks at radius 8 to 10 that the
                    // earlier tick branch uses.
                    g.DrawEllipse(pen, 7, 7, 10, 10);
                    for (int i = 0; i < 8; i++)
                    {
                        double angle = i * Math.PI / 4;
                        g.DrawLine(pen, 12 + (float)Math.Cos(angle) * 8, 12 + (float)Math.Sin(angle) * 8, 12 + (float)Math.Cos(angle) * 10, 12 + (float)Math.Sin(angle) * 10);
                    }
                }
                else
                {
                    // The chain of names continues inside this else block. Matching works exactly
                    // as in the branches above, and a name that matches nothing draws nothing.
                    if (name == StringTable.CachedString366())
                    {
                        using (GraphicsPath cloud = new GraphicsPath())
                        {
                            // Three Béziers and a base line at y 18 make a closed bumpy outline.
                            // Some control points lie outside the grid, but the curve itself stays
                            // within x 1.9 to 23.9.
                            cloud.AddBezier(5, 18, -1, 16, 2, 9, 7, 10);
                            cloud.AddBezier(7, 10, 7, 1, 19, 3, 19, 10);
                            cloud.AddBezier(19, 10, 26, 9, 25, 19, 19, 18);
                            cloud.AddLine(19, 18, 5, 18);
                            g.DrawPath(pen, cloud);
                        }
                    }
                    else if (name == StringTable.CachedString131())
                    {
                        // Two vertical stems joined by a rising slanted top line. Each stem has a
                        // filled ellipse at its bottom end.
                        g.DrawLine(pen, 10, 5, 10, 17);
                        g.DrawLine(pen, 10, 5, 20, 3);
                        g.DrawLine(pen, 20, 3, 20, 15);
                        g.FillEllipse(brush, 4, 15, 6, 5);
                        g.FillEllipse(brush, 14, 13, 6, 5);
                    }
                    else if (name == StringTable.CachedString98())
                    {
                        // A peaked polyline with a crossbar at y 15 on the left. On the right are
                        // a short tick, a bar at y 8 and two crossing curves.
                        g.DrawLines(pen, new PointF[] {
                            new PointF(2, 20),
                            new PointF(7, 5),
                            new PointF(12, 20)
                        });
                        g.DrawLine(pen, 4, 15, 10, 15);
                        g.DrawLine(pen, 17, 3, 18, 5);
                        g.DrawLine(pen, 12, 8, 23, 8);
                        g.DrawBezier(pen, 20, 8, 19, 13, 16, 17, 12, 20);
                        g.DrawBezier(pen, 14, 9, 16, 14, 19, 18, 23, 20);
                    }
                    else if (name == StringTable.CachedString135())
                    {
                        // An arc that runs 280 degrees from 35 degrees leaves an 80-degree gap at
                        // the upper right. A corner mark is drawn at that gap.
                        g.DrawArc(pen, 5, 5, 14, 14, 35, 280);
                        g.DrawLines(pen, new PointF[] {
                            new PointF(19, 3),
                            new PointF(19, 9),
                            new PointF(13, 9)
                        });
                    }
                    else if (name == StringTable.CachedString77())
                    {
                        // Alternate fill mode is what turns the two ellipses added after the
                        // closed outline into see-through holes instead of filled spots.
                        using (GraphicsPath shape = new GraphicsPath(FillMode.Alternate))
                        {
                            shape.StartFigure();
                            shape.AddBezier(20.3f, 4.4f, 18.7f, 3.6f, 17.2f, 3.1f, 15.4f, 2.85f);
                            shape.AddLine(15.4f, 2.85f, 14.75f, 4.14f);
                            shape.AddBezier(14.75f, 4.14f, 12.9f, 3.86f, 11.1f, 3.86f, 9.25f, 4.14f);
                            shape.AddLine(9.25f, 4.14f, 8.56f, 2.85f);
                            shape.AddBezier(8.56f, 2.85f, 6.8f, 3.1f, 5.1f, 3.6f, 3.65f, 4.4f);
                            shape.AddBezier(3.65f, 4.4f, .55f, 9f, -.3f, 13.6f, .1f, 18.06f);
                            shape.AddBezier(.1f, 18.06f, 2.1f, 19.6f, 4.2f, 20.5f, 6.2f, 21.14f);
                            shape.AddLine(6.2f, 21.14f, 7.43f, 19.12f);
                            shape.AddBezier(7.43f, 19.12f, 6.8f, 18.9f, 6.1f, 18.6f, 5.5f, 18.2f);
                            shape.AddLine(5.5f, 18.2f, 5.9f, 17.9f);
                            shape.AddBezier(5.9f, 17.9f, 9.8f, 19.7f, 14.1f, 19.7f, 18.1f, 17.9f);
                            shape.AddLine(18.1f, 17.9f, 18.5f, 18.2f);
                            shape.AddBezier(18.5f, 18.2f, 17.9f, 18.6f, 17.2f, 18.9f, 16.57f, 19.12f);
                            shape.AddLine(16.57f, 19.12f, 17.8f, 21.14f);
                            shape.AddBezier(17.8f, 21.14f, 19.8f, 20.5f, 21.9f, 19.6f, 23.9f, 18.06f);
                            shape.AddBezier(23.9f, 18.06f, 24.4f, 12.9f, 23f, 8.4f, 20.3f, 4.4f);
                            shape.CloseFigure();
                            // These two ellipses are symmetric about x = 12. The first covers x
                            // 5.86 to 10.18 and the second covers x 13.84 to 18.16.
                            shape.AddEllipse(5.86f, 10.49f, 4.32f, 4.84f);
                            shape.AddEllipse(13.84f, 10.49f, 4.32f, 4.84f);
                            g.FillPath(brush, shape);
                        }
                    }
                    else if (name == StringTable.CachedString192())
                    {
                        // A zigzag polyline that rises to two peaks at y 5 with a dip at (12,12),
                        // closed by a separate line along the bottom at y 19.
                        g.DrawLines(pen, new PointF[] {
                            new PointF(3, 19),
                            new PointF(3, 5),
                            new PointF(12, 12),
                            new PointF(21, 5),
                            new PointF(21, 19)
                        });
                        g.DrawLine(pen, 3, 19, 21, 19);
                    }
                    else if (name == StringTable.CachedString509())
                    {
                        // This branch uses four fixed colors instead of the color argument, so
                        // these strokes are not passed through ApplyAlpha.
                        Color[] colors = {
                            Color.FromArgb(66, 133, 244),
                            Color.FromArgb(52, 168, 83),
                            Color.FromArgb(251, 188, 5),
                            Color.FromArgb(234, 67, 53)
                        };
                        // Each arc starts where the previous one ends (−35+90=55, 55+85=140,
                        // 140+65=205), and the last ends at 295. This leaves a 30-degree gap
                        // between 295 and 325 degrees, where the horizontal bar begins.
                        float[] startAngles = {
                            -35f,
                            55f,
                            140,
                            205
                        };
                        float[] sweepAngles = {
                            90,
                            85f,
                            65f,
                            90
                        };
                        for (int i = 0; i < 4; i++)
                        {
                            using (Pen arcPen = new Pen(colors[i], 4.3f))
                            {
                                g.DrawArc(arcPen, 3f, 3f, 18f, 18f, startAngles[i], sweepAngles[i]);
                            }
                        }

                        using (Pen barPen = new Pen(colors[0], 4))
                        {
                            // The bar runs from the center to the right edge in the first arc
                            // color, at a slightly thinner width than the arcs.
                            g.DrawLine(barPen, 12, 12, 22, 12);
                        }
                    }
                    else if (name == StringTable.CachedString249())
                    {
                        // A filled six-point polygon. A thin diagonal stroke is drawn over it in
                        // the fixed Ink color, not in the icon color.
                        g.FillPolygon(brush, new PointF[] {
                            new PointF(22, 3),
                            new PointF(18, 22),
                            new PointF(11, 16),
                            new PointF(7, 20),
                            new PointF(8, 13),
                            new PointF(2, 10)
                        });
                        using (Pen foldPen = new Pen(Ink, 1.1f))
                        {
                            g.DrawLine(foldPen, 8, 13, 18, 7);
                        }
                    }
                    else if (name == StringTable.CachedString348())
                    {
                        // Alternate fill subtracts the inner polygon from the outer one and leaves
                        // a frame with a hole. The outer tail point (8,26) extends past the
                        // 24-unit grid.
                        using (GraphicsPath frame = new GraphicsPath(FillMode.Alternate))
                        {
                            frame.AddPolygon(new PointF[] {
                                new PointF(4, 2),
                                new PointF(23, 2),
                                new PointF(23, 16),
                                new PointF(16, 23),
                                new PointF(11, 23),
                                new PointF(8, 26),
                                new PointF(8, 23),
                                new PointF(2, 23),
                                new PointF(2, 7)
                            });
                            frame.AddPolygon(new PointF[] {
                                new PointF(7, 5),
                                new PointF(20, 5),
                                new PointF(20, 15),
                                new PointF(16, 19),
                                new PointF(12, 19),
                                new PointF(10, 21),
                                new PointF(10, 19),
                                new PointF(7, 19)
                            });
                            g.FillPath(brush, frame);
                        }

                        // Two solid bars are placed inside the hole, each 2 units wide and 6 units
                        // tall.
                        g.FillRectangle(brush, 11, 8, 2, 6);
                        g.FillRectangle(brush, 16, 8, 2, 6);
                    }
                    else if (name == StringTable.CachedString349())
                    {
                        using (GraphicsPath body = TextPainter.CreateRoundedPath(new RectangleF(1, 4, 22, 16), 5))
                        {
                            g.FillPath(brush, body);
                        }

                        // The triangle contrasts with the filled body. A strongly red color (R >
                        // 200 and G < 100) gets a white triangle passed through ApplyAlpha; any
                        // other color gets Ink. For example, (255,0,0) gives white, while Mint
                        // gives Ink.
                        using (SolidBrush playBrush = new SolidBrush(color.R > 200 && color.G < 100 ? TextPainter.ApplyAlpha(Color.White) : Ink))
                        {
                            g.FillPolygon(playBrush, new PointF[] {
                                new PointF(10, 8),
                                new PointF(16, 12),
                                new PointF(10, 16)
                            });
                        }
                    }
                    else if (name == StringTable.CachedString78())
                    {
                        using (GraphicsPath bubble = new GraphicsPath())
                        {
                            // Consecutive arc and line segments in one figure are joined, so the
                            // arc's end connects to the first tail point before the tail lines are
                            // drawn.
                            bubble.AddArc(3, 2, 19, 19, 145, 300);
                            bubble.AddLine(4.5f, 18, 2, 23);
                            bubble.AddLine(2, 23, 8, 21);
                            g.DrawPath(pen, bubble);
                        }

                        // The heavier 2.7 pen makes the inner curve stand out from the outline
                        // drawn with the shared pen. This pen sets round caps but keeps the
                        // default line join.
                        using (Pen handsetPen = new Pen(color, 2.7f) {StartCap = LineCap.Round, EndCap = LineCap.Round})
                        {
                            g.DrawBezier(handsetPen, 8, 7, 6, 11, 12, 17, 17, 15);
                            g.DrawLine(handsetPen, 8, 7, 10, 9);
                            g.DrawLine(handsetPen, 15, 13, 17, 15);
                        }
                    }
                    else if (name == StringTable.CachedString252())
                    {
                        GraphicsState glyphState = g.Save();
                        // The glyph spans x 0 to 20.523, so shifting it by (24−20.523)/2 ≈ 1.739
                        // centers it in the 24-unit grid. The save and restore keep the shift from
                        // affecting the rest of the method.
                        g.TranslateTransform(1.739f, 0);
                        FillLogoGlyph(g, brush, 0);
                        g.Restore(glyphState);
                    }
                    else if (name == StringTable.CachedString179())
                    {
                        // A circle with two lines from the center, one straight up to (12,6) and
                        // one to (17,14).
                        g.DrawEllipse(pen, 3, 3, 18, 18);
                        g.DrawLine(pen, 12, 6, 12, 12);
                        g.DrawLine(pen, 12, 12, 17, 14);
                    }
                    else if (name == StringTable.CachedString222() || name == StringTable.CachedString223())
                    {
                        // An upper-half arch with two rounded boxes at its lower ends. Only the
                        // second of the two names adds the full-grid diagonal slash.
                        g.DrawArc(pen, 3, 3, 18, 18, 180, 180);
                        using (GraphicsPath left = TextPainter.CreateRoundedPath(new RectangleF(3, 11, 5, 10), 2))
                        {
                            g.DrawPath(pen, left);
                        }

                        using (GraphicsPath right = TextPainter.CreateRoundedPath(new RectangleF(16, 11, 5, 10), 2))
                        {
                            g.DrawPath(pen, right);
                        }

                        if (name == StringTable.CachedString223()) g.DrawLine(pen, 2, 2, 22, 22);
                    }
                    else if (name == StringTable.CachedString221())
                    {
                        // An arc from 195 to 345 degrees, flanked by two vertical lines at x 4 and
                        // x 20.
                        g.DrawArc(pen, 3, 6, 18, 12, 195, 150);
                        g.DrawLine(pen, 4, 9, 4, 15);
                        g.DrawLine(pen, 20, 9, 20, 15);
                    }
                    else if (name == StringTable.CachedString224() || name == StringTable.CachedString225())
                    {
                        // For the second name, the slash is drawn first, so the capsule and stand
                        // are drawn over it.
                        if (name == StringTable.CachedString225()) g.DrawLine(pen, 2, 2, 22, 22);
                        // A corner radius of 4 on an 8-unit-wide rectangle rounds both ends fully.
                        // A lower-half arc, a stem and a base line sit beneath it.
                        using (GraphicsPath capsule = TextPainter.CreateRoundedPath(new RectangleF(8, 2, 8, 13), 4))
                        {
                            g.DrawPath(pen, capsule);
                        }

                        g.DrawArc(pen, 5, 6, 14, 14, 0, 180);
                        g.DrawLine(pen, 12, 20, 12, 23);
                        g.DrawLine(pen, 8, 23, 16, 23);
                    }
                    else if (name == StringTable.CachedString266())
                    {
                        // A filled six-point polygon on the left. Two arcs centered on the right
                        // of the grid (−70 to 70 and −65 to 65 degrees) open toward the right.
                        g.FillPolygon(brush, new PointF[] {
                            new PointF(3, 9),
                            new PointF(7, 9),
                            new PointF(12, 4),
                            new PointF(12, 20),
                            new PointF(7, 15),
                            new PointF(3, 15)
                        });
                        g.DrawArc(pen, 9, 7, 9, 10, -70, 140);
                        g.DrawArc(pen, 9, 3, 14, 18, -65, 130);
                    }
                    else if (name == StringTable.CachedString581())
                    {
                        // Three Béziers form a closed shape. The third curves back inside the
                        // first two, which leaves the filled crescent shape.
                        using (GraphicsPath crescent = new GraphicsPath())
                        {
                            crescent.AddBezier(17, 3, 7, -1, 1, 8, 5, 16);
                            crescent.AddBezier(5, 16, 8, 23, 19, 23, 22, 14);
                            crescent.AddBezier(22, 14, 13, 18, 9, 8, 17, 3);
                            g.FillPath(brush, crescent);
                        }
                    }
                    else if (name == StringTable.CachedString347())
                    {
                        // A filled disc with three curves drawn over it in Ink, each shorter than
                        // the one above it.
                        g.FillEllipse(brush, 1, 1, 22, 22);
                        using (Pen wavePen = new Pen(Ink, 1.8f) {StartCap = LineCap.Round, EndCap = LineCap.Round})
                        {
                            g.DrawBezier(wavePen, 5, 8, 10, 6, 16, 6, 20, 9);
                            g.DrawBezier(wavePen, 6, 12, 10, 10, 15, 10, 18, 13);
                            g.DrawBezier(wavePen, 7, 16, 10, 14, 14, 14, 17, 16);
                        }
                    }
                    else if (name == StringTable.CachedString268())
                    {
                        // A rounded box with a pointed tail below it and two text-like lines
                        // inside.
                        using (GraphicsPath bubble = TextPainter.CreateRoundedPath(new RectangleF(3, 4, 18, 13), 3))
                        {
                            g.DrawPath(pen, bubble);
                        }

                        g.DrawLines(pen, new PointF[] {
                            new PointF(8, 17),
                            new PointF(7, 21),
                            new PointF(13, 17)
                        });
                        g.DrawLine(pen, 7, 9, 17, 9);
                        g.DrawLine(pen, 7, 13, 14, 13);
                    }
                    else if (name == StringTable.CachedString582())
                    {
                        // A circle with a line from its lower right to the corner at (21,21).
                        g.DrawEllipse(pen, 4, 3, 12, 12);
                        g.DrawLine(pen, 14, 14, 21, 21);
                    }
                    else if (name == StringTable.CachedString583())
                    {
                        // A circle that narrows into a point at (12,22), with a small circle
                        // inside.
                        g.DrawEllipse(pen, 5, 2, 14, 14);
                        g.DrawLines(pen, new PointF[] {
                            new PointF(6, 13),
                            new PointF(12, 22),
                            new PointF(18, 13)
                        });
                        g.DrawEllipse(pen, 10, 7, 4, 4);
                    }
                    else if (name == StringTable.CachedString584())
                    {
                        // A two-segment stroke from (5,12) down to (10,17) and up to (20,6).
                        g.DrawLines(pen, new PointF[] {
                            new PointF(5, 12),
                            new PointF(10, 17),
                            new PointF(20, 6)
                        });
                    }
                }
            }

            // Restoring the state undoes the translate and scale from the start of the method, so
            // the caller's transform is unchanged.
            g.Restore(state);
        }

        /// <summary>
        /// Fills one 24-vertex outline that is 20.523 units wide and spans y 0.028 to 24. offsetX
        /// shifts every vertex horizontally, which lets the same outline be placed at several
        /// positions.
        /// </summary>
        static void FillLogoGlyph(Graphics g, Brush brush, float offsetX)
        {
            g.FillPolygon(brush, new PointF[] {
                new PointF(offsetX, .028f),
                new PointF(offsetX + 7.7f, .028f),
                new PointF(offsetX + 7.7f, 5.348f),
                new PointF(offsetX + 10.261f, 5.348f),
                new PointF(offsetX + 10.261f, 2.688f),
                new PointF(offsetX + 12.823f, 2.688f),
                new PointF(offsetX + 12.823f, .028f),
                new PointF(offsetX + 20.523f, .028f),
                new PointF(offsetX + 20.523f, 8.024f),
                new PointF(offsetX + 17.96f, 8.024f),
                new PointF(offsetX + 17.96f, 10.684f),
                new PointF(offsetX + 15.398f, 10.684f),
                new PointF(offsetX + 15.398f, 13.344f),
                new PointF(offsetX + 17.96f, 13.344f),
                new PointF(offsetX + 17.96f, 16.004f),
                new PointF(offsetX + 20.522f, 16.004f),
                new PointF(offsetX + 20.522f, 24f),
                new PointF(offsetX + 12.823f, 24f),
                new PointF(offsetX + 12.823f, 21.34f),
                new PointF(offsetX + 10.261f, 21.34f),
                new PointF(offsetX + 10.261f, 18.68f),
                new PointF(offsetX + 7.699f, 18.68f),
                new PointF(offsetX + 7.699f, 24f),
                new PointF(offsetX, 24f)
            });
        }

        /// <summary>
        /// Draws the logo in a 72×24 design box, scaled uniformly to fit the bounds. The logo is
        /// centered vertically and aligned to the left edge. Example: bounds 144×80 give scale
        /// min(2, 3.33) = 2, a drawn height of 48 and a top offset of (80−48)/2 = 16.
        /// </summary>
        static public void DrawLogo(Graphics g, RectangleF bounds, Color color)
        {
            GraphicsState state = g.Save();
            float scale = Math.Min(bounds.Width / 72f, bounds.Height / 24f);
            g.TranslateTransform(bounds.X, bounds.Y + (bounds.Height - 24 * scale) / 2f);
            g.ScaleTransform(scale, scale);
            using (SolidBrush brush = new SolidBrush(TextPainter.ApplyAlpha(color)))
            {
                FillLogoGlyph(g, brush, 0);
                // The second copy starts at 51.364 and so ends at 71.887, just inside the 72-unit
                // box. The bar and the polygon fill the space between the two copies.
                FillLogoGlyph(g, brush, 51.364f);
                g.FillRectangle(brush, 23.113f, .028f, 7.699f, 23.972f);
                g.FillPolygon(brush, new PointF[] {
                    new PointF(35.95f, 0),
                    new PointF(35.95f, 2.688f),
                    new PointF(33.388f, 2.688f),
                    new PointF(33.388f, 21.326f),
                    new PointF(35.95f, 21.326f),
                    new PointF(35.95f, 23.986f),
                    new PointF(48.788f, 23.986f),
                    new PointF(48.788f, 15.99f),
                    new PointF(41.088f, 15.99f),
                    new PointF(41.088f, 7.994f),
                    new PointF(48.788f, 7.994f),
                    new PointF(48.788f, 0)
                });
            }

            g.Restore(state);
        }

        /// <summary>
        /// Draws an animated gauge centered on a point: a faint ring, a trailing arc, a dot at the
        /// current angle and a pulsing diamond in the middle. opacity is clamped to the range 0 to
        /// 1, and every alpha below is scaled by it.
        /// </summary>
        static public void DrawGauge(Graphics g, PointF center, float radius, double phase, float opacity)
        {
            opacity = Math.Max(0, Math.Min(1, opacity));
            GraphicsState state = g.Save();
            g.TranslateTransform(center.X, center.Y);
            // Phase 0 gives −90 degrees, which is straight up because y points down. Phase 1 gives
            // 240 degrees, so phase values from 0 to 1 sweep 330 degrees.
            float angle = (float)(phase * 330 - 90);
            Color accent = Color.FromArgb((int)(255 * opacity), Mint);
            // The trail color mixes Mint with another blue through ColorExtractor.Blend at weight
            // .5, with alpha up to 210.
            Color trail = Color.FromArgb((int)(210 * opacity), ColorExtractor.Blend(Mint, Color.FromArgb(105, 174, 255), .5));
            {
                // Ring width is 7% of the radius but never less than 1, and its alpha is at most
                // 32.
                using (Pen ringPen = new Pen(Color.FromArgb((int)(32 * opacity), Mint), Math.Max(1, radius * .07f)))
                {
                    g.DrawEllipse(ringPen, -radius, -radius, 2 * radius, 2 * radius);
                }
            }
            {
                using (Pen arcPen = new Pen(trail, Math.Max(1.6f, radius * .1f)) {StartCap = LineCap.Round, EndCap = LineCap.Round})
                {
                    // Starting 210 degrees behind the angle and sweeping 210 degrees makes the arc
                    // end at the dot. For example, phase 0.5 gives angle 75, so the arc runs from
                    // −135 to 75 degrees.
                    g.DrawArc(arcPen, -radius, -radius, 2 * radius, 2 * radius, angle - 210, 210);
                }

                double radians = angle * Math.PI / 180d;
                using (SolidBrush dotBrush = new SolidBrush(accent))
                {
                    // The dot's diameter is 0.24 times the radius, and it is centered on the
                    // circle at the current angle.
                    g.FillEllipse(dotBrush, (float)Math.Cos(radians) * radius - radius * .12f, (float)Math.Sin(radians) * radius - radius * .12f, radius * .24f, radius * .24f);
                }

                // This rotation comes after the dot is drawn, so only the diamond turns with the
                // phase.
                g.RotateTransform((float)(phase * 55));
                // The diamond's half-size oscillates between 0.235 and 0.325 times the radius as
                // the phase changes.
                float size = radius * (.28f + .045f * (float)Math.Sin(phase * 9));
                using (SolidBrush diamondBrush = new SolidBrush(accent))
                {
                    g.FillPolygon(diamondBrush, new PointF[] {
                        new PointF(0, -size),
                        new PointF(size, 0),
                        new PointF(0, size),
                        new PointF(-size, 0)
                    });
                }
            }

            g.Restore(state);
        }

        /// <summary>
        /// Draws a badge on a 48-unit grid stretched to the bounds: a black rounded square, a light
        /// four-point star and a small Mint dot near the top right. None of these colors pass
        /// through ApplyAlpha.
        /// </summary>
        static public void DrawBadge(Graphics g, RectangleF bounds)
        {
            GraphicsState state = g.Save();
            g.TranslateTransform(bounds.X, bounds.Y);
            g.ScaleTransform(bounds.Width / 48f, bounds.Height / 48f);
            using (GraphicsPath background = TextPainter.CreateRoundedPath(new RectangleF(.5f, .5f, 47f, 47f), 12))
            {
                using (SolidBrush backgroundBrush = new SolidBrush(Color.Black))
                {
                    g.FillPath(backgroundBrush, background);
                }
            }

            using (GraphicsPath star = new GraphicsPath())
            {
                using (SolidBrush starBrush = new SolidBrush(Color.FromArgb(246, 246, 246)))
                {
                    // Four Béziers connect the star's tips at (23,9), (37.5,23.5), (23,38) and
                    // (8.5,23.5). The control points pull each edge toward the center, which gives
                    // the curved sides.
                    star.AddBezier(23, 9, 25.5f, 19.5f, 27, 21, 37.5f, 23.5f);
                    star.AddBezier(37.5f, 23.5f, 27, 26, 25.5f, 27.5f, 23, 38);
                    star.AddBezier(23, 38, 20.5f, 27.5f, 19, 26, 8.5f, 23.5f);
                    star.AddBezier(8.5f, 23.5f, 19, 21, 20.5f, 19.5f, 23, 9);
                    star.CloseFigure();
                    g.FillPath(starBrush, star);
                }
            }

            using (SolidBrush dotBrush = new SolidBrush(Mint))
            {
                g.FillEllipse(dotBrush, 33, 10, 5, 5);
            }

            g.Restore(state);
        }

        /// <summary>
        /// Builds a new closed outline that flares out at the top corners and has rounded bottom
        /// corners. The caller owns the returned path and must dispose it. Example: width 200,
        /// height 40 and scale 1 give inset min(16,18) = 16 and corner min(23,20.8) = 20.8, so the
        /// sides run at x 16 and x 184 and the bottom edge runs from x 36.8 to x 163.2.
        /// </summary>
        static public GraphicsPath CreateTagPath(float width, float height, float scale)
        {
            // Only the inset is multiplied by scale. The corner radius depends on height alone.
            float inset = Math.Min(16, height * .45f) * scale;
            float corner = Math.Min(23, height * .52f);
            GraphicsPath path = new GraphicsPath();
            path.StartFigure();
            path.AddLine(0, 0, width, 0);
            // Both control points sit at (width−inset, 0), so the top-right corner curves inward
            // from the full-width top edge down into the right side.
            path.AddBezier(width, 0, width - inset, 0, width - inset, 0, width - inset, inset);
            path.AddLine(width - inset, inset, width - inset, height - corner);
            path.AddBezier(width - inset, height - corner, width - inset, height, width - inset - corner, height, width - inset - corner, height);
            path.AddLine(width - inset - corner, height, inset + corner, height);
            path.AddBezier(inset + corner, height, inset, height, inset, height - corner, inset, height - corner);
            path.AddLine(inset, height - corner, inset, inset);
            // This mirrors the top-right flare and returns to the origin, where CloseFigure ends
            // the outline.
            path.AddBezier(inset, inset, inset, 0, inset, 0, 0, 0);
            path.CloseFigure();
            return path;
        }

        /// <summary>
        /// Shared palette. Ink is the dark contrast color that several icons use for detail strokes
        /// and fills drawn over the main shape.
        /// </summary>
        static public Color Ink = Color.FromArgb(13, 16, 23);
        static public Color Card = Color.FromArgb(24, 30, 41);
        static public Color Line = Color.FromArgb(46, 55, 73);
        static public Color White = Color.FromArgb(244, 246, 252);
        static public Color Gray = Color.FromArgb(158, 169, 190);
        /// <summary>
        /// Mint is the accent color that DrawGauge and DrawBadge read directly.
        /// </summary>
        static public Color Mint = Color.FromArgb(155, 187, 255);
    }
}
