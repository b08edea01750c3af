/*
 * Holds one code sample: its title, the code block shown in MyCodeBlock, and a '~'-separated tag
 * string that the search and tag views split.
 */
namespace IxdeTor
{
    public class HSLItem
    {
        public string Tags;
        public string Block;
        public string Title;

        public char Delimiter = '~';

        public HSLItem(string title, string tags, string block)
        {
            this.Tags =  tags;
            this.Block = block;
            this.Title = title;
        }

    }
}
