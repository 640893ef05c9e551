/*
 * Renders the drawing through the raster viewport, then samples the bitmap cell by cell; each
 * cell's mean darkness picks one character of Shades. Upright texts then overwrite cells from
 * their own position, and the rows are joined with newlines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dial.PhotometrySuite.Gfx.Interface;
using SkiaSharp;

namespace Dial.PhotometrySuite.Gfx.Impl;

/// <summary>
/// The text drawing: Transform gives the raster picture as lines of characters, 80 to a line, a cell twice as
/// high as wide; darker cells take denser characters, and upright texts are written in where they stand.
/// </summary>
public class AsciiArtViewport : Viewport
{
    private const string Shades = " .:-=+*#%@";
    private const int Columns = 80;

    public AsciiArtViewport(double viewBoxX, double viewBoxY, double viewBoxWidth, double viewBoxHeight, double renderWidth, double renderHeight)
        : base(viewBoxX, viewBoxY, viewBoxWidth, viewBoxHeight, renderWidth, renderHeight)
    {
    }

    public override object Transform()
    {
        // The bitmap is disposed here, so only the string leaves the method.
        using var bitmap = (SKBitmap)base.Transform();
        double cellWidth = (double)bitmap.Width / Columns, cellHeight = 2 * cellWidth;
        // For example, an 800×600 px bitmap gives cells of 10×20 px and 30 rows; a bitmap lower
        // than one cell still gets one row.
        var rows = new char[Math.Max(1, (int)(bitmap.Height / cellHeight))][];
        for (int r = 0; r < rows.Length; r++)
        {
            rows[r] = new char[Columns];
            for (int c = 0; c < Columns; c++)
            {
                double dark = 0;
                int n = 0;
                // Each bound lies at least one pixel past its start, so narrow bitmaps still
                // sample every cell and n is never 0.
                for (int y = (int)(r * cellHeight); y < Math.Max((int)((r + 1) * cellHeight), (int)(r * cellHeight) + 1); y++)
                {
                    for (int x = (int)(c * cellWidth); x < Math.Max((int)((c + 1) * cellWidth), (int)(c * cellWidth) + 1); x++, n++)
                    {
                        var p = bitmap.GetPixel(x, y);
                        // Luma with weights 0.299, 0.587 and 0.114, inverted: white adds 0, black
                        // adds 1.
                        dark += 1 - (0.299 * p.Red + 0.587 * p.Green + 0.114 * p.Blue) / 255;
                    }
                }
                // For example, a mean of 0.5 gives 4.5, which rounds to even 4, '='.
                rows[r][c] = Shades[(int)Math.Round(dark / n * (Shades.Length - 1))];
            }
        }

        foreach (var text in Texts(Childrens))
        {
            int row = (int)((text.Y - ViewBoxY) * RenderHeight / ViewBoxHeight / cellHeight);
            int col = (int)((text.X - ViewBoxX) * RenderWidth / ViewBoxWidth / cellWidth);
            // Right-aligned text ends at its point; centred text straddles it.
            col -= text.TextAlignment == TextAlignment.Left ? 0 : text.TextAlignment == TextAlignment.Right ? text.Content.Length : text.Content.Length / 2;
            // A text on a row outside the grid is skipped whole; characters beyond either side are
            // clipped one by one.
            for (int i = 0; i < text.Content.Length && row >= 0 && row < rows.Length; i++)
            {
                if (col + i >= 0 && col + i < Columns)
                {
                    rows[row][col + i] = text.Content[i];
                }
            }
        }

        return string.Join("\n", rows.Select(r => new string(r)));
    }

    private static IEnumerable<Interface.Base.Text> Texts(IEnumerable<IDrawable> items) =>
        items.SelectMany(i => i is Interface.Base.Group g ? Texts(g.Elements)
            : i is Interface.Base.Text { Rotate: false } t ? new[] { t } : Enumerable.Empty<Interface.Base.Text>());
}
