// Placeholder generator: writes .xnb files in the layout MonoGame 3.8's ContentReader and its type
// readers expect, for stand-in content only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ContentGen
{
    /// <summary>
    /// Writes one .xnb file per asset: the header, the type reader names, no shared resources,
    /// then the primary object read by the first reader.
    /// </summary>
    public static class Xnb
    {
        public const string Texture2DReader = "Microsoft.Xna.Framework.Content.Texture2DReader, MonoGame.Framework";
        public const string RectangleListReader = "Microsoft.Xna.Framework.Content.ListReader`1[[Microsoft.Xna.Framework.Rectangle, MonoGame.Framework]], MonoGame.Framework";
        public const string RectangleReader = "Microsoft.Xna.Framework.Content.RectangleReader, MonoGame.Framework";

        public static void Write(string path, string[] readers, Action<BinaryWriter> writeObject)
        {
            MemoryStream content = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(content);
            writer.Write7BitEncodedInt(readers.Length);
            foreach (string reader in readers)
            {
                writer.Write(reader);
                writer.Write(0);
            }
            writer.Write7BitEncodedInt(0);
            writer.Write7BitEncodedInt(1);
            writeObject(writer);
            writer.Flush();

            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (BinaryWriter file = new BinaryWriter(File.Create(path + ".xnb")))
            {
                file.Write(Encoding.ASCII.GetBytes("XNBd"));
                file.Write((byte)5);
                file.Write((byte)0);
                file.Write(10 + (int)content.Length);
                content.WriteTo(file.BaseStream);
            }
        }

        /// <summary>
        /// A texture of one colour (0xRRGGBB), as DXT1: every 4x4 block is the same 8 bytes.
        /// </summary>
        public static void WriteTexture(string path, int width, int height, int rgb)
        {
            int r = (rgb >> 16) & 0xFF, g = (rgb >> 8) & 0xFF, b = rgb & 0xFF;
            ushort colour = (ushort)(((r >> 3) << 11) | ((g >> 2) << 5) | (b >> 3));
            byte[] data = new byte[width / 4 * (height / 4) * 8];
            for (int i = 0; i < data.Length; i += 8)
            {
                data[i] = data[i + 2] = (byte)colour;
                data[i + 1] = data[i + 3] = (byte)(colour >> 8);
            }
            Write(path, new[] { Texture2DReader }, w => TextureBody(w, 4, width, height, data));
        }

        /// <summary>
        /// A texture in Color format from premultiplied RGBA bytes.
        /// </summary>
        public static void WriteColorTexture(string path, int width, int height, byte[] rgba)
        {
            Write(path, new[] { Texture2DReader }, w => TextureBody(w, 0, width, height, rgba));
        }

        public static void TextureBody(BinaryWriter writer, int surfaceFormat, int width, int height, byte[] data)
        {
            writer.Write(surfaceFormat);
            writer.Write(width);
            writer.Write(height);
            writer.Write(1);
            writer.Write(data.Length);
            writer.Write(data);
        }

        /// <summary>
        /// A List of Rectangle as an object: the sprite sheet and the fonts both name its reader
        /// third, and an object starts with its reader's place in the list, counted from 1.
        /// </summary>
        public static void RectangleList(BinaryWriter writer, List<int[]> rectangles)
        {
            writer.Write7BitEncodedInt(3);
            writer.Write(rectangles.Count);
            foreach (int[] rectangle in rectangles)
            {
                foreach (int value in rectangle)
                {
                    writer.Write(value);
                }
            }
        }

        // The first four sprites, the A, B, X and Y buttons, take their pad colours, lightened; the
        // rest are light grey.
        static readonly byte[][] faceColours =
        {
            new byte[] { 140, 230, 140 }, new byte[] { 240, 140, 140 }, new byte[] { 140, 170, 250 }, new byte[] { 250, 230, 130 }
        };

        /// <summary>
        /// A _Core.SpriteSheet for the reflective reader: its fields texture, spriteRectangles and
        /// spriteNames in declaration order; each name is a light square of the given size.
        /// </summary>
        public static void WriteSpriteSheet(string path, string[] names, int size)
        {
            int columns = 8;
            int width = columns * size, height = (names.Length + columns - 1) / columns * size;
            byte[] rgba = new byte[width * height * 4];
            List<int[]> rectangles = new List<int[]>();
            for (int i = 0; i < names.Length; i++)
            {
                int x0 = i % columns * size, y0 = i / columns * size;
                rectangles.Add(new[] { x0, y0, size, size });
                byte[] colour = i < faceColours.Length ? faceColours[i] : new byte[] { 210, 210, 210 };
                for (int y = y0; y < y0 + size; y++)
                {
                    for (int x = x0; x < x0 + size; x++)
                    {
                        int p = (y * width + x) * 4;
                        rgba[p] = colour[0];
                        rgba[p + 1] = colour[1];
                        rgba[p + 2] = colour[2];
                        rgba[p + 3] = 255;
                    }
                }
            }

            string[] readers =
            {
                "Microsoft.Xna.Framework.Content.ReflectiveReader`1[[_Core.SpriteSheet, _Core]], MonoGame.Framework",
                Texture2DReader,
                RectangleListReader,
                RectangleReader,
                "Microsoft.Xna.Framework.Content.DictionaryReader`2[[System.String, mscorlib],[System.Int32, mscorlib]], MonoGame.Framework",
                "Microsoft.Xna.Framework.Content.StringReader, MonoGame.Framework",
                "Microsoft.Xna.Framework.Content.Int32Reader, MonoGame.Framework"
            };
            Write(path, readers, w =>
            {
                w.Write7BitEncodedInt(2);
                TextureBody(w, 0, width, height, rgba);
                RectangleList(w, rectangles);
                w.Write7BitEncodedInt(5);
                w.Write(names.Length);
                for (int i = 0; i < names.Length; i++)
                {
                    w.Write7BitEncodedInt(6);
                    w.Write(names[i]);
                    w.Write(i);
                }
            });
        }

        /// <summary>
        /// An MGFX effect for OpenGL with one technique, one pass and one pixel shader that draws
        /// the sprite texture times the vertex colour. Beside the texture parameter it declares
        /// the given float parameters (name to column count), as arrays when elements is above 0;
        /// no constant buffer holds them, so setting them changes nothing drawn.
        /// </summary>
        public static void WriteEffect(string path, Dictionary<string, int> parameters, int elements)
        {
            string glsl =
                "#ifdef GL_ES\nprecision mediump float;\nprecision mediump int;\n#endif\n\n" +
                "uniform sampler2D ps_s0;\nvarying vec4 vFrontColor;\nvarying vec4 vTexCoord0;\n\n" +
                "void main()\n{\n\tgl_FragColor = texture2D(ps_s0, vTexCoord0.xy) * vFrontColor;\n}\n";

            MemoryStream mgfx = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(mgfx);
            writer.Write(Encoding.ASCII.GetBytes("MGFX"));
            writer.Write((byte)10);
            writer.Write((byte)0);
            // The effect key must differ between effects: the device caches effects by it.
            writer.Write(Key(Path.GetFileName(path)));
            writer.Write(0);

            writer.Write(1);
            writer.Write(false);
            writer.Write(glsl.Length);
            writer.Write(Encoding.ASCII.GetBytes(glsl));
            writer.Write((byte)1);
            writer.Write((byte)0);
            writer.Write((byte)0);
            writer.Write((byte)0);
            writer.Write(false);
            writer.Write("ps_s0");
            writer.Write((byte)0);
            writer.Write((byte)0);
            writer.Write((byte)0);

            writer.Write(1 + parameters.Count);
            Parameter(writer, 3, 7, "Texture", 0, 0);
            writer.Write(0);
            writer.Write(0);
            foreach (KeyValuePair<string, int> parameter in parameters)
            {
                int parameterClass = parameter.Value == 1 ? 0 : 1;
                Parameter(writer, parameterClass, 3, parameter.Key, 1, parameter.Value);
                writer.Write(elements);
                for (int i = 0; i < elements; i++)
                {
                    Parameter(writer, parameterClass, 3, "", 1, parameter.Value);
                    writer.Write(0);
                    writer.Write(0);
                    writer.Write(new byte[4 * parameter.Value]);
                }
                writer.Write(0);
                if (elements == 0)
                {
                    writer.Write(new byte[4 * parameter.Value]);
                }
            }

            writer.Write(1);
            writer.Write("Technique1");
            writer.Write(0);
            writer.Write(1);
            writer.Write("Pass1");
            writer.Write(0);
            writer.Write(-1);
            writer.Write(0);
            writer.Write(false);
            writer.Write(false);
            writer.Write(false);
            writer.Write(Encoding.ASCII.GetBytes("MGFX"));
            writer.Flush();

            Write(path, new[] { "Microsoft.Xna.Framework.Content.EffectReader, MonoGame.Framework" }, w =>
            {
                w.Write((int)mgfx.Length);
                mgfx.WriteTo(w.BaseStream);
            });
        }

        /// <summary>
        /// The head of one effect parameter: class, type, name, semantic, no annotations, rows and
        /// columns. Its elements, struct members and value follow.
        /// </summary>
        static void Parameter(BinaryWriter writer, int parameterClass, int type, string name, int rows, int columns)
        {
            writer.Write((byte)parameterClass);
            writer.Write((byte)type);
            writer.Write(name);
            writer.Write("");
            writer.Write(0);
            writer.Write((byte)rows);
            writer.Write((byte)columns);
        }

        /// <summary>
        /// A hash of the name that stays the same from run to run, unlike string.GetHashCode.
        /// </summary>
        static int Key(string text)
        {
            int hash = 17;
            foreach (char c in text)
            {
                hash = hash * 31 + c;
            }
            return hash;
        }

        /// <summary>
        /// A sound effect of silence: 16-bit mono PCM at the given rate.
        /// </summary>
        public static void WriteSilence(string path, int sampleRate, int samples)
        {
            Write(path, new[] { "Microsoft.Xna.Framework.Content.SoundEffectReader, MonoGame.Framework" }, w =>
            {
                w.Write(18);
                w.Write((short)1);
                w.Write((short)1);
                w.Write(sampleRate);
                w.Write(sampleRate * 2);
                w.Write((short)2);
                w.Write((short)16);
                w.Write((short)0);
                w.Write(samples * 2);
                w.Write(new byte[samples * 2]);
                w.Write(0);
                w.Write(samples);
                w.Write(samples * 1000 / sampleRate);
            });
        }
    }
}
