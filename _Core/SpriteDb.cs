/*
 * Sprite sheets pair one texture with a list of source rectangles, and a name table maps each
 * sprite name to its position in that list; the fields are filled by content serialization.
 * SpriteSheetDB keeps sheets by string name and is stored in the game database under its static
 * key.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Input;


namespace _Core
{
    public class SpriteSheet
    {
        [ContentSerializerAttribute]
        Texture2D texture;

        [ContentSerializerAttribute]
        List<Rectangle> spriteRectangles;

        /// <summary>
        /// Each value is an index into spriteRectangles, so the two collections must stay in step.
        /// </summary>
        [ContentSerializerAttribute]
        Dictionary<string, Int32> spriteNames;

        public Texture2D Texture
        {
            get
            {
                return texture;
            }
        }



        /// <summary>
        /// An unknown name makes GetIndex return -1, which makes the list indexer throw.
        /// </summary>
        public Rectangle SourceRectangle(string spriteName)
        {
            return spriteRectangles[GetIndex(spriteName)];
        }

        public Int32 GetIndex(string spriteName)
        {
            Int32 result;
            if (!spriteNames.TryGetValue(spriteName, out result))
            {
                return -1;
            }
            else
            {
                return result;
            }
        }

        public Int32 Count()
        {
            return spriteRectangles.Count;
        }

    }

    public class SpriteSheetDB : GenericContainer<String, SpriteSheet>, IDatabase
    {
        /// <summary>
        /// Key() returns this same value, and callers also use the field directly to fetch the
        /// container from the database.
        /// </summary>
        public static string key = "SpriteSheetDB";

        public string Key()
        {
            return key;
        }

        public void Validate()
        {
        }
    }
}
