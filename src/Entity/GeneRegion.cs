/*
 * One annotated span: inclusive start and end, strand text compared with + or -, and labels.
 */
namespace nTrackAnnotator.Entity
{
    public class GeneRegion
    {
        public string Id { get; set; }
        public string Symbol { get; set; }
        public string Strand { get; set; }
        public string Annotation { get; set; }
        public long StartIndex { get; set; }
        public long EndIndex { get; set; }
    }
}
