// Stand-in for the maker's Unity helpers.
using System.Globalization;
using UnityEngine;

namespace Utility.Export
{
    /// <summary>
    /// Conversions of text to Unity values.
    /// </summary>
    public class UnityTools
    {
        /// <summary>
        /// "x,y" to a Vector2.
        /// </summary>
        public static Vector2 String2Vector2(string str)
        {
            string[] parts = str.Split(',');
            return new Vector2(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture));
        }
    }
}
