/*
 * Keeps an RGBA pixel buffer that SetPixel and GetPixel address by column and row. GetStream
 * copies the buffer pixel by pixel into a BigGustave PngBuilder and returns the encoded PNG in a
 * new memory stream positioned at its start. Each call to GetStream encodes the pixels as they are
 * at that moment.
 */
using System.IO;
using System.Windows.Media;
using BigGustave;

namespace ZensaNoLibrary
{
    /// <summary>
    /// A picture whose pixels are set one by one and handed out as a PNG stream. The pixels are kept
    /// row by row, four bytes each: red, green, blue, alpha.
    /// </summary>
    public class EditableImage
    {
        private int _Width;
        private int _Height;
        private byte[] _Buffer;

        public EditableImage(int Width, int Height)
        {
            _Width = Width;
            _Height = Height;
            // Four bytes per pixel, so a 10x5 image takes 200 bytes, all zero at first: every
            // pixel starts black and fully transparent.
            _Buffer = new byte[Width * Height * 4];
        }

        public void SetPixel(int col, int row, byte red, byte green, byte blue, byte alpha)
        {
            // Row-major offset: in a 10-wide image, pixel (3, 2) starts at (2*10+3)*4 = 92, and
            // its alpha is at 95.
            int Index = (row * _Width + col) * 4;
            _Buffer[Index] = red;
            _Buffer[Index + 1] = green;
            _Buffer[Index + 2] = blue;
            _Buffer[Index + 3] = alpha;
        }

        public void SetPixel(int col, int row, Color color)
        {
            SetPixel(col, row, color.R, color.G, color.B, color.A);
        }

        public Color GetPixel(int col, int row)
        {
            int Index = (row * _Width + col) * 4;
            // Color.FromArgb takes alpha first, so the stored fourth byte moves to the front.
            return Color.FromArgb(_Buffer[Index + 3], _Buffer[Index], _Buffer[Index + 1], _Buffer[Index + 2]);
        }

        public Stream GetStream()
        {
            // true asks the builder for an alpha channel, so the buffer's transparency is kept in
            // the PNG.
            PngBuilder Builder = PngBuilder.Create(_Width, _Height, true);
            for (int row = 0; row < _Height; row++)
            {
                for (int col = 0; col < _Width; col++)
                {
                    Color Pixel = GetPixel(col, row);
                    // false marks the pixel as colour rather than greyscale.
                    Builder.SetPixel(new Pixel(Pixel.R, Pixel.G, Pixel.B, Pixel.A, false), col, row);
                }
            }
            MemoryStream Stream = new MemoryStream();
            Builder.Save(Stream);
            // Save leaves the position at the end of the written data. Rewinding lets a reader
            // start at the PNG signature.
            Stream.Position = 0;
            return Stream;
        }
    }
}
