// Placeholder generator: bakes stand-in sprite fonts from a TrueType file with StbTrueTypeSharp.
using System;
using System.Collections.Generic;
using System.IO;
using StbTrueTypeSharp;

namespace ContentGen
{
    /// <summary>
    /// Writes a SpriteFont of printable ASCII at one pixel height: white glyphs with alpha,
    /// premultiplied, packed in rows into one Color texture.
    /// </summary>
    public static unsafe class FontBaker
    {
        public static void Write(string path, string ttf, int pixelHeight)
        {
            StbTrueType.stbtt_fontinfo font = StbTrueType.CreateFont(File.ReadAllBytes(ttf), 0);
            float scale = StbTrueType.stbtt_ScaleForPixelHeight(font, pixelHeight);
            int ascent, descent, lineGap;
            StbTrueType.stbtt_GetFontVMetrics(font, &ascent, &descent, &lineGap);
            int baseline = (int)Math.Round(ascent * scale);
            int lineSpacing = (int)Math.Round((ascent - descent + lineGap) * scale);

            int width = 512, x = 1, y = 1, rowHeight = 0;
            List<int[]> glyphs = new List<int[]>();
            List<int[]> cropping = new List<int[]>();
            List<float[]> kerning = new List<float[]>();
            List<byte[]> bitmaps = new List<byte[]>();
            // Only codepoints 32 to 126 are baked, where MonoGame's font processor takes the
            // characters from the description's character regions.
            for (int c = 32; c <= 126; c++)
            {
                int x0, y0, x1, y1, advance, bearing;
                StbTrueType.stbtt_GetCodepointBitmapBox(font, c, scale, scale, &x0, &y0, &x1, &y1);
                StbTrueType.stbtt_GetCodepointHMetrics(font, c, &advance, &bearing);
                int w = x1 - x0, h = y1 - y0;
                byte[] bitmap = new byte[Math.Max(w * h, 1)];
                fixed (byte* output = bitmap)
                {
                    StbTrueType.stbtt_MakeCodepointBitmap(font, output, w, h, w, scale, scale, c);
                }
                if (x + w + 1 > width)
                {
                    x = 1;
                    y += rowHeight + 1;
                    rowHeight = 0;
                }
                glyphs.Add(new[] { x, y, w, h });
                cropping.Add(new[] { 0, baseline + y0, w, h });
                kerning.Add(new[] { (float)x0, w, advance * scale - x0 - w });
                bitmaps.Add(bitmap);
                x += w + 1;
                rowHeight = Math.Max(rowHeight, h);
            }
            int height = y + rowHeight + 1;

            byte[] rgba = new byte[width * height * 4];
            for (int i = 0; i < glyphs.Count; i++)
            {
                int[] g = glyphs[i];
                for (int row = 0; row < g[3]; row++)
                {
                    for (int column = 0; column < g[2]; column++)
                    {
                        byte alpha = bitmaps[i][row * g[2] + column];
                        int p = ((g[1] + row) * width + g[0] + column) * 4;
                        rgba[p] = rgba[p + 1] = rgba[p + 2] = rgba[p + 3] = alpha;
                    }
                }
            }

            string[] readers =
            {
                "Microsoft.Xna.Framework.Content.SpriteFontReader, MonoGame.Framework",
                Xnb.Texture2DReader,
                Xnb.RectangleListReader,
                Xnb.RectangleReader,
                "Microsoft.Xna.Framework.Content.ListReader`1[[System.Char, mscorlib]], MonoGame.Framework",
                "Microsoft.Xna.Framework.Content.CharReader, MonoGame.Framework",
                "Microsoft.Xna.Framework.Content.ListReader`1[[Microsoft.Xna.Framework.Vector3, MonoGame.Framework]], MonoGame.Framework",
                "Microsoft.Xna.Framework.Content.Vector3Reader, MonoGame.Framework"
            };
            Xnb.Write(path, readers, w =>
            {
                w.Write7BitEncodedInt(2);
                Xnb.TextureBody(w, 0, width, height, rgba);
                Xnb.RectangleList(w, glyphs);
                Xnb.RectangleList(w, cropping);
                w.Write7BitEncodedInt(5);
                w.Write(95);
                for (int c = 32; c <= 126; c++)
                {
                    w.Write((char)c);
                }
                w.Write(lineSpacing);
                // Spacing is fixed at 0 here, while MonoGame's font processor takes it from the
                // .spritefont description.
                w.Write(0f);
                w.Write7BitEncodedInt(7);
                w.Write(kerning.Count);
                foreach (float[] k in kerning)
                {
                    w.Write(k[0]);
                    w.Write(k[1]);
                    w.Write(k[2]);
                }
                // The default character is always '?' here, whereas the processor uses the
                // description's DefaultCharacter, if one is given.
                w.Write(true);
                w.Write('?');
            });
        }
    }
}
