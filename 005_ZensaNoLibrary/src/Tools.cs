using System;
using System.Globalization;
using System.Windows.Media;

namespace ZensaNoLibrary
{
    public class Tools
    {
        /// <summary>
        /// Reads a colour written as "#AARRGGBB", so "#FF17AEC9" is opaque (23, 174, 201).
        /// </summary>
        public static Color GetColor(string HexColor)
        {
            uint Value = uint.Parse(HexColor.TrimStart('#'), NumberStyles.HexNumber);
            return Color.FromArgb((byte)(Value >> 24), (byte)(Value >> 16), (byte)(Value >> 8), (byte)Value);
        }
    }
}
