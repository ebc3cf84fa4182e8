using System.Text;

namespace _Core
{
    /// <summary>
    /// Text layout helpers.
    /// </summary>
    public static class StringHelper
    {
        /// <summary>
        /// Breaks each of the text's own lines at spaces so no line passes width characters. A word
        /// longer than width is kept whole on a line of its own.
        /// </summary>
        public static string Wrap(string text, int width)
        {
            StringBuilder result = new StringBuilder();
            string[] paragraphs = text.Split('\n');

            for (int p = 0; p < paragraphs.Length; p++)
            {
                if (p > 0)
                {
                    result.Append('\n');
                }

                string line = null;
                foreach (string word in paragraphs[p].Split(' '))
                {
                    if (line == null)
                    {
                        line = word;
                    }
                    else if (line.Length + 1 + word.Length > width)
                    {
                        result.Append(line).Append('\n');
                        line = word;
                    }
                    else
                    {
                        line += " " + word;
                    }
                }
                result.Append(line);
            }

            return result.ToString();
        }
    }
}
