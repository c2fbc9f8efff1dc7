/*
 * Runs the built nTrackAnnotator.dll through dotnet in a fresh temp folder and compares its exit
 * codes, console lines, CSV files and log. A bad argument run, a repeat run and a base run are
 * checked in turn, and each later run rewrites the same output files.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace nTrackAnnotator.Tests
{
    /// <summary>
    /// Runs the built program as a user does, in a folder of its own, through its own App.config.
    /// </summary>
    public class ProgramTests
    {
        /// <summary>
        /// Standard output is read to the end before WaitForExit so the child cannot stall on a
        /// full pipe. The working directory makes the relative file arguments and the Output folder
        /// resolve inside the temp folder.
        /// </summary>
        private static (int, string) Run(string folder, string arguments)
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "nTrackAnnotator.dll") + "\" " + arguments);
            start.WorkingDirectory = folder;
            start.RedirectStandardOutput = true;
            using (Process process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return (process.ExitCode, output);
            }
        }

        [Fact]
        public void BothCommandsWriteLabelledHitsAndRegions()
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            File.WriteAllText(Path.Combine(folder, "NC_000001.fa"), ">NC_000001.11 chr1\nTTCACACACATTGGAAAAAAGGCACACAGGTTTTTTTTGGCACACACAGGAAAAAGG\n");
            File.WriteAllText(Path.Combine(folder, "other.fa"), ">X\nCACACACAGGG\n");
            File.WriteAllText(Path.Combine(folder, "ann.gff"), "##gff-version 3\n"
                + "NC_000001.11\tBestRefSeq\tgene\t10\t40\t.\t+\t.\tID=gene-ABC;Dbxref=GeneID:111,HGNC:5;gene=ABC\n"
                + "NC_000001.11\tBestRefSeq\texon\t10\t15\t.\t+\t.\tID=exon-1;Dbxref=GeneID:111;gene=ABC\n"
                + "NC_000001.11\tBestRefSeq\texon\t20\t40\t.\t+\t.\tID=exon-2;Dbxref=GeneID:111;gene=ABC\n");
            string log = Path.Combine(AppContext.BaseDirectory, "nTrackAnnotator.log");
            // The log lives beside the built program, not in the temp folder. Deleting it first
            // means the last check sees only this test's runs.
            File.Delete(log);

            Assert.Equal((1, "Not a whole number: three\n"), Run(folder, "repeat CA three ann.gff 5 5 NC_000001.fa"));
            Assert.False(Directory.Exists(Path.Combine(folder, "Output")));

            // The lowercase motif works because Program uppercases it. Hit 3-10 crosses promoter
            // 5-9 into exon 10-15, and hit 41-48 overruns downstream region 41-45, so both stay
            // Genomic. Hit 23-28 lies inside exon 20-40.
            Assert.Equal((0, "Output/NC_000001.csv: 3 rows\nOutput/NC_000001_regions.csv: 5 rows\nNo region group matches other.fa\n"),
                Run(folder, "repeat ca 3 ann.gff 5 5 NC_000001.fa other.fa"));
            Assert.Equal(new[]
            {
                "GeneId,GeneSymbol,Strand,Annotation,Start,End,Length,Sequence",
                ",,,Genomic,3,10,8,CACACACA",
                "111,ABC,+,Exon,23,28,6,CACACA",
                ",,,Genomic,41,48,8,CACACACA",
            }, File.ReadAllLines(Path.Combine(folder, "Output", "NC_000001.csv")));
            Assert.Equal(new[]
            {
                "Start,End,Type,Operator,Description",
                "5,9,Promoter,+,ABC",
                "41,45,Downstream Regulatory Region,+,ABC",
                "10,15,Exon,+,ABC",
                "16,19,Intron,+,ABC",
                "20,40,Exon,+,ABC",
            }, File.ReadAllLines(Path.Combine(folder, "Output", "NC_000001_regions.csv")));

            // The base run rewrites NC_000001.csv. A/G run 13-22 spans exon, intron and exon, so
            // no single region holds it. Run 48-57 starts at the A before GG.
            Assert.Equal(0, Run(folder, "nucleotide ag 5 ann.gff 5 5 NC_000001.fa").Item1);
            Assert.Equal(new[]
            {
                "GeneId,GeneSymbol,Strand,Annotation,Start,End,Length,Sequence",
                ",,,Genomic,13,22,10,GGAAAAAAGG",
                ",,,Genomic,48,57,10,AGGAAAAAGG",
            }, File.ReadAllLines(Path.Combine(folder, "Output", "NC_000001.csv")));
            // Finding this text shows the runs logged to the file.
            Assert.Contains("Gene Regions:", File.ReadAllText(log));
        }
    }
}
