/*
 * Tests FindPattern against small FASTA and GFF3 texts written to temp files. The cases cover both
 * finders on split lines and CRLF, region derivation on both strands, and the labelling of hits.
 * Helpers flatten the results into one string each, so every case is a single comparison.
 */
using nTrackAnnotator.Common;
using nTrackAnnotator.Entity;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace nTrackAnnotator.Tests
{
    public class FindPatternTests
    {
        /// <summary>
        /// It has one plus-strand gene ABC with two exons on NC_000001.11 and one minus-strand gene
        /// XYZ with two exon pairs on NC_000002.12. The header and region lines are not gene or
        /// exon lines.
        /// </summary>
        private const string Annotation =
            "##gff-version 3\n" +
            "NC_000001.11\tRefSeq\tregion\t1\t5000\t.\t+\t.\tID=NC_000001.11:1..5000\n" +
            "NC_000001.11\tBestRefSeq\tgene\t1000\t2000\t.\t+\t.\tID=gene-ABC;Dbxref=GeneID:111,HGNC:5;Name=ABC;gene=ABC\n" +
            "NC_000001.11\tBestRefSeq\texon\t1000\t1200\t.\t+\t.\tID=exon-1;Dbxref=GeneID:111;gene=ABC\n" +
            "NC_000001.11\tBestRefSeq\texon\t1500\t2000\t.\t+\t.\tID=exon-2;Dbxref=GeneID:111;gene=ABC\n" +
            "NC_000002.12\tBestRefSeq\tgene\t300\t900\t.\t-\t.\tID=gene-XYZ;Dbxref=GeneID:222;gene=XYZ\n" +
            "NC_000002.12\tBestRefSeq\texon\t700\t900\t.\t-\t.\tID=exon-3;Dbxref=GeneID:222;gene=XYZ\n" +
            "NC_000002.12\tBestRefSeq\texon\t300\t400\t.\t-\t.\tID=exon-4;Dbxref=GeneID:222;gene=XYZ\n" +
            "NC_000002.12\tBestRefSeq\texon\t800\t900\t.\t-\t.\tID=exon-5;Dbxref=GeneID:222;gene=XYZ\n" +
            "NC_000002.12\tBestRefSeq\texon\t300\t350\t.\t-\t.\tID=exon-6;Dbxref=GeneID:222;gene=XYZ\n";

        /// <summary>
        /// GetTempFileName creates a distinct empty file per call. The files are not deleted
        /// afterwards.
        /// </summary>
        public static string WriteFile(string content)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, content);
            return path;
        }

        /// <summary>
        /// The format is "start-end bases" joined by ";"; no hits give the empty string.
        /// </summary>
        private static string Hits(List<Sequence> hits)
        {
            return string.Join(";", hits.Select(h => h.StartIndex + "-" + h.EndIndex + " " + h.GeneSeq));
        }

        private static string Regions(GeneRegionList list)
        {
            return list.GeneRegionListType + ":" + string.Join(";", list.GeneRegions.Select(r => r.Annotation + " " + r.StartIndex + "-" + r.EndIndex + " " + r.Id + " " + r.Symbol + " " + r.Strand));
        }

        /// <summary>
        /// Positions are 1-based, inclusive and count bases only, so LF or CRLF between lines is
        /// skipped: in GGCA/CAGG the run spans bases 3 to 8. In GGAAATAATAATGG the extra A at base
        /// 3 is not part of the run, which covers bases 4 to 12. GGCACACGACACATT holds two runs of
        /// only two CA each, so nothing is found.
        /// </summary>
        [Theory]
        [InlineData(">h\nGGCACACAGG\n", "CA", 3, "3-8 CACACA")]
        [InlineData(">h\nGGCACACACGG\n", "CA", 3, "3-8 CACACA")]
        [InlineData(">h\nGGCACACGACACATT\n", "CA", 3, "")]
        [InlineData(">h\nGGCCACACATT\n", "CA", 3, "4-9 CACACA")]
        [InlineData(">h\nGGCACACA\n", "CA", 3, "3-8 CACACA")]
        [InlineData(">h\nGGCACACA", "CA", 3, "3-8 CACACA")]
        [InlineData(">h\nGGCACA\nCAGG\n", "CA", 3, "3-8 CACACA")]
        [InlineData(">h\nTTCACAGCAGCAGCATT\n", "CAG", 3, "5-13 CAGCAGCAG")]
        [InlineData(">h\nGGAAATAATAATGG\n", "AAT", 3, "4-12 AATAATAAT")]
        [InlineData(">h\r\nGGCACA\r\nCAGG\r\n", "CA", 3, "3-8 CACACA")]
        public void RepeatFinderPlacesEachRunFromTheFirstBase(string content, string motif, int repeats, string expected)
        {
            Assert.Equal(expected, Hits(FindPattern.SearchPatternByRepeatPattern(WriteFile(content), motif, repeats)));
        }

        /// <summary>
        /// Any mix of the chosen bases forms a run that must reach the minimum length of 4.
        /// Lowercase bases match and are reported uppercase: GGAAAtAcG with A, C and T gives AAATAC
        /// at 3-8. The AAA in GGAAATTGG is only three bases long, so it gives nothing.
        /// </summary>
        [Theory]
        [InlineData(">h\nGGAAAATT\n", "A", "3-6 AAAA")]
        [InlineData(">h\nGGAAAA\n", "A", "3-6 AAAA")]
        [InlineData(">h\nGGAT\nATAGG\n", "AT", "3-7 ATATA")]
        [InlineData(">h\r\nGGAT\r\nATAGG\r\n", "AT", "3-7 ATATA")]
        [InlineData(">h\nGGAAAtAcG\n", "ACT", "3-8 AAATAC")]
        [InlineData(">h\nGAAACGTTCG\n", "ACGT", "1-10 GAAACGTTCG")]
        [InlineData(">h\nGGAAATTGG\n", "A", "")]
        public void BaseFinderKeepsRunsOfTheChosenBasesOnly(string content, string bases, string expected)
        {
            List<string> selected = bases.Select(c => c.ToString()).ToList();
            Assert.Equal(expected, Hits(FindPattern.SearchPatternByDiNucl(WriteFile(content), 4, selected)));
        }

        [Fact]
        public void RegionsAreDerivedForEachSequenceOnBothStrands()
        {
            List<GeneRegionList> regions = FindPattern.GetRegionPatternWithIntron(FindPattern.SearchRegionPattern(WriteFile(Annotation)), 100, 50);

            // Each group is named by accession without its version suffix, one per sequence.
            Assert.Equal(2, regions.Count);
            // Promoter 900-999 is the 100 bases before start 1000, and the downstream region
            // 2001-2050 is the 50 bases after end 2000. The intron fills the gap between exons,
            // 1201-1499.
            Assert.Equal("NC_000001:Promoter 900-999 111 ABC +;Downstream Regulatory Region 2001-2050 111 ABC +;"
                + "Exon 1000-1200 111 ABC +;Intron 1201-1499 111 ABC +;Exon 1500-2000 111 ABC +", Regions(regions[0]));
            // On the minus strand the roles flip: the promoter is 901-1000 after end 900, and the
            // downstream region is 250-299 before start 300. Introns appear within each exon pair,
            // but none appears between 300-400 and the following 800-900.
            Assert.Equal("NC_000002:Promoter 901-1000 222 XYZ -;Downstream Regulatory Region 250-299 222 XYZ -;"
                + "Exon 700-900 222 XYZ -;Intron 401-699 222 XYZ -;Exon 300-400 222 XYZ -;"
                + "Exon 800-900 222 XYZ -;Intron 351-799 222 XYZ -;Exon 300-350 222 XYZ -", Regions(regions[1]));
        }

        [Fact]
        public void AnnotationWithoutGenesGivesNoRegions()
        {
            // An annotation with no gene lines gives null rather than an empty list, while a
            // missing file throws.
            Assert.Null(FindPattern.SearchRegionPattern(WriteFile("##gff-version 3\nNC_000001.11\tRefSeq\tregion\t1\t5000\t.\t+\t.\tID=x\n")));
            Assert.Throws<FileNotFoundException>(() => FindPattern.SearchRegionPattern("missing.gff"));
        }

        [Fact]
        public void HitsAreLabelledWithTheLastRegionHoldingThemInTheMatchingFileOnly()
        {
            List<GeneRegionList> regions = FindPattern.GetRegionPatternWithIntron(FindPattern.SearchRegionPattern(WriteFile(Annotation)), 600, 50);
            List<Sequence> hits = new List<Sequence>
            {
                new Sequence { StartIndex = 1300, EndIndex = 1310 },
                new Sequence { StartIndex = 1190, EndIndex = 1210 },
            };
            List<SequenceList> files = new List<SequenceList>
            {
                new SequenceList { SequenceFileName = "NC_000001.fa", Sequences = hits },
                new SequenceList { SequenceFileName = "other.fa", Sequences = new List<Sequence>() },
            };
            // This region is added after intron 1201-1499, and both contain the hit 1300-1310.
            regions[0].GeneRegions.Add(new GeneRegion { Id = "9", Symbol = "LATER", Strand = "+", Annotation = "Exon", StartIndex = 1300, EndIndex = 1400 });

            List<SequenceList> labelled = FindPattern.GetFinalGeneRegionsResult(files, regions);

            // other.fa matches no group, so only one list returns, and the NC_000002 group without
            // a file adds none.
            Assert.Equal("NC_000001.fa", Assert.Single(labelled).SequenceFileName);
            // The first hit takes the appended LATER exon, not the intron. Hit 1190-1210 crosses
            // from exon end 1200 into intron start 1201, so no region holds it whole and its four
            // fields stay empty, leaving three spaces.
            Assert.Equal(new[] { "9 LATER + Exon", "   " }, labelled[0].Sequences.Select(s => s.Id + " " + s.Symbol + " " + s.Strand + " " + s.Annotation));
        }
    }
}
