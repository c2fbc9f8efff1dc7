/*
 * Pairs a file name with the runs found for that file.
 */
using System.Collections.Generic;

namespace nTrackAnnotator.Common
{
    public class SequenceList
    {
        public string SequenceFileName { get; set; }
        public List<Sequence> Sequences { get; set; }
    }
}
