/*
 * Writes either repeat runs or gene regions as comma-separated text to the path in the shared
 * static FileName, which must be set before either writer runs. Each writer makes sure the
 * configured TargetFolder exists and deletes any old file at FileName. It then waits until the
 * path is free using IsFileInUse, builds a header and one row per item in memory, and writes them
 * in one call. A failure is logged and rethrown.
 */
using nTrackAnnotator.Entity;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Text;

namespace nTrackAnnotator.Common
{
    public static class FileWriter
    {
        /// <summary>
        /// Full output path used by both writers as given; it is not combined with TargetFolder.
        /// </summary>
        public static string FileName { get; set; }

        /// <summary>
        /// Returns true only when opening an existing file for exclusive read-write access throws
        /// IOException; a missing file counts as free, and other exceptions reach the caller.
        /// </summary>
        public static bool IsFileInUse(string fileName)
        {
            FileStream fStream = null;
            FileInfo file = new FileInfo(fileName);
            try
            {
                if (file.Exists)
                    fStream = file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None);
            }
            catch (IOException)
            {
                Log.Logger.Info("FileWriter.cs (IsFileInUse(string fileName)): Warning - File is in use.");
                return true;
            }
            finally
            {
                // The probe handle is closed at once so the check itself leaves no lock on the
                // file.
                if (fStream != null)
                    fStream.Close();
            }
            return false;
        }

        public static void WriteSequence(List<Sequence> genesList)
        {
            var sb = new StringBuilder();
            try
            {
                //Creates TargetFolder if not found
                string targetFolder = ConfigurationManager.AppSettings["TargetFolder"];
                if (!Directory.Exists(targetFolder))
                    Directory.CreateDirectory(targetFolder);
                
                // The old file is removed before the list is checked, so an empty list leaves no
                // file at all.
                if (File.Exists(FileName))
                    File.Delete(FileName);

                // Polls every two seconds until the path is missing or can be opened exclusively.
                while (IsFileInUse(FileName))
                    System.Threading.Thread.Sleep(2000);

                if (genesList.Count > 0)
                {
                    sb.AppendLine(@"GeneId,GeneSymbol,Strand,Annotation,Start,End,Length,Sequence");
                    foreach (Sequence g in genesList)
                    {
                        // A run whose Id is null or empty is labelled Genomic; this changes the
                        // caller's object.
                        if (String.IsNullOrEmpty(g.Id))
                            g.Annotation = "Genomic";
                        sb.AppendFormat("{0},{1},{2},{3},{4},{5},{6},{7}\n", g.Id, g.Symbol, g.Strand, g.Annotation, g.StartIndex, g.EndIndex, g.Length, g.GeneSeq);
                    }
                    using (StreamWriter sw = new StreamWriter(FileName, true))
                    {
                        // Dropping the last character removes the newline after the final row, so
                        // the file ends without one.
                        sw.Write(sb.Remove(sb.Length-1,1).ToString());
                    }
                }
                else
                {
                    Log.Logger.Info("FileWriter.cs (WriteSequence(List<Sequence> genesList)): No gene sequneces found, so file is not generated.");
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and rethrown, so callers can tell a failed write from a
                // successful one.
                Log.Logger.Error("FileWriter.cs (WriteSequence(List<Sequence> genesList)): Exception - ", ex);
                throw;
            }
        }

        public static void WriteGeneRegions(List<GeneRegion> geneRegions)
        {
            var sb = new StringBuilder();
            try
            {
                //Creates TargetFolder if not found
                string targetFolder = ConfigurationManager.AppSettings["TargetFolder"];
                if (!Directory.Exists(targetFolder))
                    Directory.CreateDirectory(targetFolder);

                if (File.Exists(FileName))
                    File.Delete(FileName);

                while (IsFileInUse(FileName))
                    System.Threading.Thread.Sleep(2000);

                if (geneRegions.Count > 0)
                {
                    // Columns map Annotation to Type, Strand to Operator and Symbol to
                    // Description; Id is not written.
                    sb.AppendLine(@"Start,End,Type,Operator,Description");
                    foreach (GeneRegion gR in geneRegions)
                    {
                        sb.AppendFormat("{0},{1},{2},{3},{4}\n", gR.StartIndex, gR.EndIndex, gR.Annotation, gR.Strand, gR.Symbol);
                    }
                    using (StreamWriter sw = new StreamWriter(FileName, true))
                    {
                        sw.Write(sb.Remove(sb.Length - 1, 1).ToString());
                    }
                }
                else
                {
                    Log.Logger.Info("FileWriter.cs (WriteGeneRegions(List<GeneRegion> geneRegions)): No gene sequneces found, so file is not generated.");
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Error("FileWriter.cs (WriteGeneRegions(List<GeneRegion> geneRegions)): Exception - ", ex);
                throw;
            }
        }

    }
}
