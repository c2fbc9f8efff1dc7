/*
 * Holds one found run: its 1-based inclusive span, its text, and labels copied from a containing
 * region.
 */
namespace nTrackAnnotator.Common
{
    public class Sequence
    {        
        public string Id { get; set; }
        public string Symbol { get; set; }
        public string Strand { get; set; }
        public string Annotation { get; set; }

        public long StartIndex { get; set; }
        public long EndIndex { get; set; }
        /// <summary>
        /// Inclusive length, e.g. 2 to 7 gives 6.
        /// </summary>
        public long Length 
        {
            get {return  EndIndex - StartIndex + 1;}
        }        
        public string GeneSeq { get; set; }
    }
}
