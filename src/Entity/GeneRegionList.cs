/*
 * Holds the GeneRegion records of one named group.
 */
using System.Collections.Generic;

namespace nTrackAnnotator.Entity
{
    public class GeneRegionList
    {
        public string GeneRegionListType { get; set; }
        public List<GeneRegion> GeneRegions { get; set; }
    }
}
