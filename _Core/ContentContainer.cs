using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;

namespace _Core
{
    /// <summary>
    /// Content assets kept by asset name; Get loads a name that was never added.
    /// </summary>
    public class ContentContainer<T>
    {
        ContentManager contentManager;
        Dictionary<string, T> content = new Dictionary<string, T>();

        public ContentContainer(ContentManager _contentManager)
        {
            contentManager = _contentManager;
        }

        public void Add(string name)
        {
            content[name] = contentManager.Load<T>(name);
        }

        public T Get(string name)
        {
            if (!content.ContainsKey(name))
            {
                Add(name);
            }
            return content[name];
        }
    }
}
