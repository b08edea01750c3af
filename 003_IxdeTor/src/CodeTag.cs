namespace IxdeTor
{
    /// <summary>
    /// One tag of the cloud; Occurence counts the samples carrying it, from 1 at its first sighting.
    /// </summary>
    public class CodeTag
    {
        public string Tag;
        public int Occurence = 1;

        public CodeTag(string tag)
        {
            this.Tag = tag;
        }
    }
}
