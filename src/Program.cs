/*
 * Runs one command-line job that finds either repeats of a motif or runs of chosen bases in each
 * sequence file. It then derives gene regions from a GFF annotation, widened by the promoter and
 * regulatory lengths, and labels each hit with a region. One CSV per labelled sequence file and
 * one per region group are written into the TargetFolder app setting. FileWriter.FileName is
 * shared static state: each write must be preceded by setting it, and Report reads it afterwards.
 * Any exception is logged and printed, and the exit code is 1.
 */
using log4net;
using log4net.Config;
using nTrackAnnotator.Common;
using nTrackAnnotator.Entity;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;

namespace nTrackAnnotator
{
    /// <summary>
    /// Command-line start: finds the hits of each sequence file, labels them with the regions of
    /// the annotation and writes both as CSV files into App.config's TargetFolder.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Argument positions used below: 0 command, 1 motif or bases, 2 repeat count or minimum
        /// length, 3 annotation, 4 promoter length, 5 regulatory length, and 6 onward the sequence
        /// files.
        /// </summary>
        private const string Usage = "Usage: (repeat <motif> <repeats> | nucleotide <bases> <minLength>) <annotation.gff> <promoterLength> <regulatoryLength> <sequence file>...";

        public static int Main(string[] args)
        {
            XmlConfigurator.Configure(LogManager.GetRepository(typeof(Program).Assembly));
            // Seven is the smallest count that still includes one sequence file.
            if (args.Length < 7 || (args[0] != "repeat" && args[0] != "nucleotide"))
            {
                Console.WriteLine(Usage);
                return 1;
            }
            Validator validator = new Validator();
            // Only the three numeric arguments are checked, and this happens before any file is
            // opened. So a value such as "three" exits with 1 and writes nothing.
            foreach (string number in new[] { args[2], args[4], args[5] })
            {
                if (!validator.IsNumeric(number, NumberStyles.None))
                {
                    Console.WriteLine("Not a whole number: " + number);
                    return 1;
                }
            }

            try
            {
                // A digit string too large for an int makes Convert throw OverflowException, which
                // the catch below turns into exit code 1.
                int count = Convert.ToInt32(args[2]);
                List<SequenceList> sequenceLists = new List<SequenceList>();
                foreach (string file in args.Skip(6))
                {
                    SequenceList sequenceList = new SequenceList();
                    // Only the bare file name is kept. The tests show it is what pairs a file with
                    // a region group (NC_000001.fa with NC_000001), and it also names the output
                    // CSV.
                    sequenceList.SequenceFileName = Path.GetFileName(file);
                    // The finders uppercase the sequence, not the motif or the bases.
                    if (args[0] == "repeat")
                        sequenceList.Sequences = FindPattern.SearchPatternByRepeatPattern(file, args[1].ToUpper(), count);
                    else
                        sequenceList.Sequences = FindPattern.SearchPatternByDiNucl(file, count, args[1].Select(c => c.ToString()).ToList());
                    sequenceLists.Add(sequenceList);
                }

                // A null result means the annotation held no usable gene lines. It must be caught
                // here because region derivation takes this list as input.
                List<GeneRegionList> annotation = FindPattern.SearchRegionPattern(args[3]);
                if (annotation == null)
                {
                    Console.WriteLine("No gene, exon or UTR line in " + args[3]);
                    return 1;
                }
                // For example, a plus-strand gene at 1000-2000 with lengths 100 and 50 gives
                // promoter 900-999 and downstream region 2001-2050.
                List<GeneRegionList> regions = FindPattern.GetRegionPatternWithIntron(annotation, Convert.ToInt32(args[4]), Convert.ToInt32(args[5]));

                // A relative folder such as Output resolves against the working directory. If the
                // setting is missing, Path.Combine throws on null and the run ends with exit 1.
                string targetFolder = ConfigurationManager.AppSettings["TargetFolder"];
                // Only files that matched a region group come back, which is what lets the last
                // loop find the unmatched ones.
                List<SequenceList> labelledLists = FindPattern.GetFinalGeneRegionsResult(sequenceLists, regions);
                foreach (SequenceList labelled in labelledLists)
                {
                    // This must be set before each write, because both the writer and Report read
                    // it. For example, NC_000001.fa becomes NC_000001.csv.
                    FileWriter.FileName = Path.Combine(targetFolder, Path.GetFileNameWithoutExtension(labelled.SequenceFileName) + ".csv");
                    FileWriter.WriteSequence(labelled.Sequences);
                    Report(labelled.Sequences.Count);
                }
                foreach (GeneRegionList regionList in regions)
                {
                    // A group type NC_000001 gives NC_000001_regions.csv.
                    FileWriter.FileName = Path.Combine(targetFolder, regionList.GeneRegionListType + "_regions.csv");
                    FileWriter.WriteGeneRegions(regionList.GeneRegions);
                    Report(regionList.GeneRegions.Count);
                }
                // These are the files that no region group matched, such as other.fa in the tests;
                // they are reported only after all CSVs are written.
                foreach (SequenceList sequenceList in sequenceLists.Where(s => !labelledLists.Any(l => l.SequenceFileName == s.SequenceFileName)))
                {
                    Console.WriteLine("No region group matches " + sequenceList.SequenceFileName);
                }
            }
            catch (Exception ex)
            {
                // Files already written before the failure are left in place.
                Log.Logger.Error("Program.cs (Main(string[] args)): Exception - ", ex);
                Console.WriteLine(ex.Message);
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Names the file just written; the writers write nothing for an empty list.
        /// </summary>
        private static void Report(int rows)
        {
            // The row count is the list size, not a count read back from the file.
            if (File.Exists(FileWriter.FileName))
                Console.WriteLine(FileWriter.FileName + ": " + rows + " rows");
        }
    }
}
