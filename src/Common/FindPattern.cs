/*
 * Finds runs in a sequence text file, either back-to-back copies of one motif or stretches made
 * only of chosen characters. It also reads a tab-separated annotation file into region groups,
 * adds promoter, downstream and intron regions to them, and labels each run with the region that
 * wholly contains it. Both scanners share one position scheme: a carriage return is skipped, the
 * first newline resets the count to zero, later newlines neither count nor end a run, and every
 * other character is one 1-based position. GetFinalGeneRegionsResult pairs sequence lists with
 * region groups by name and calls GetFinalSequenceResult for each pair. Every method logs an
 * exception and rethrows it.
 */
using nTrackAnnotator.Entity;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Linq;
using System.Threading;

namespace nTrackAnnotator.Common
{
    public static class FindPattern
    {
        /// <summary>
        /// Returns each run of at least length back-to-back copies of pattern, in file order, with
        /// 1-based inclusive positions. Characters are upper-cased but pattern is not, so pattern
        /// must be upper case to match letters. Example with pattern AT and length 3, and GATATATC
        /// after the first line: C at position 8 closes the run ATATAT, reported as 2 to 7.
        /// </summary>
        public static List<Sequence> SearchPatternByRepeatPattern(string sourceFile, string pattern, int length)
        {
            // index is the next pattern position to match and always equals temp's length; len is
            // the minimum run in characters, 6 in the example.
            int index =  0, len = (pattern.Length * length);
            // startPos is the position of the last counted character.
            long startPos = 0;
            // preSeq counts newlines, so only the first one resets startPos.
            long preSeq = 0;

            Sequence seq = null;
            List<Sequence> seqList = new List<Sequence>();

            try
            {
                // result holds the whole repeats of the open run; temp holds the partial repeat
                // now being matched.
                StringBuilder result = new StringBuilder();
                StringBuilder temp = new StringBuilder();

                // The reader and its file are released when this block ends, before the final
                // flush below.
                using (StreamReader streamReader = new StreamReader(sourceFile))
                {
                    int count = 0;
                    // Scan state lives outside the block loop, so a run can span 1024-character
                    // block boundaries.
                    char[] currentChar = new char[1024];

                    while ((count = streamReader.ReadBlock(currentChar, 0, currentChar.Length)) > 0)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            // The carriage returns of Windows line endings are not positions.
                            if (currentChar[i].Equals('\r'))
                                continue;
                            char ch = char.ToUpper(currentChar[i]);

                            // A finished repeat moves into result only here, when the character
                            // after it is read; until then it stays in temp.
                            if (index == pattern.Length)
                            {
                                index = 0;
                                result.Append(temp.ToString());
                                temp = new StringBuilder();
                            }
                            if (ch.Equals(pattern[index]))
                            {
                                temp.Append(pattern[index]);
                                index++;
                                startPos++;  
                            }
                            else
                            {
                                // A newline that is not in the pattern leaves result, temp and
                                // index as they are, so a run continues across line breaks; the
                                // first newline also leaves the first line's characters uncounted.
                                if (currentChar[i].Equals('\n'))
                                {
                                    if (preSeq == 0)
                                        startPos = 0;
                                    preSeq++;
                                }
                                else
                                {
                                    // A mismatch ends the current run and drops any partial
                                    // repeat in temp.
                                    startPos++;
                                    if (result.Length >= len)
                                    {
                                        // Start and End come from startPos because result and temp
                                        // hold only text, not positions.
                                        seq = new Sequence();
                                        // startPos already counts the partial repeat and the
                                        // mismatching character, e.g. startPos 11 with a 6-long run
                                        // and no partial repeat gives Start 5 and End 10.
                                        seq.StartIndex = startPos - temp.Length - result.Length;
                                        seq.EndIndex = startPos - temp.Length - 1;
                                        seq.GeneSeq = result.ToString();
                                        seqList.Add(seq);
                                    }                                   
                                    // The next run starts empty; only the restart text below
                                    // carries over from this one.
                                    result = new StringBuilder();
                                    // The next run begins with the longest end of the partial
                                    // repeat and the mismatching character that begins the
                                    // pattern, e.g. "AA" and "A" keep "AA" for "AAT".
                                    string tail = temp.ToString() + ch;
                                    // k runs from 1, skipping the whole tail, which cannot be a
                                    // prefix since it ends with the mismatch; the last candidate
                                    // is empty, which every pattern starts with, so First always
                                    // succeeds.
                                    string restart = Enumerable.Range(1, tail.Length).Select(k => tail.Substring(k)).First(t => pattern.StartsWith(t, StringComparison.Ordinal));
                                    // The kept characters are already counted in startPos, so they
                                    // are not counted again.
                                    index = restart.Length;
                                    temp = new StringBuilder(restart);
                                }          
                            }
                        }
                    }
                }
                // Flushes a run that reaches the end of the file, where no mismatch closes it; a last
                // whole repeat that no character followed is committed first.
                if (index == pattern.Length)
                {
                    result.Append(temp.ToString());
                    temp = new StringBuilder();
                }
                if (result.Length >= len)
                {
                    seq = new Sequence();
                    // No mismatching character was counted, hence the +1, e.g. a final T at
                    // position 7 closing ATATAT gives Start 2 and End 7.
                    seq.StartIndex = startPos - temp.Length - result.Length + 1;
                    seq.EndIndex = startPos - temp.Length;
                    seq.GeneSeq = result.ToString();
                    seqList.Add(seq);
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Error("FindPattern.cs (SearchPatternByRepeatPattern(string sourceFile, string pattern, int length)): Exception - ", ex);
                throw ex;
            }
            return seqList;
        }

        /// <summary>
        /// Returns the file's gene, exon and UTR records as groups of consecutive lines sharing a
        /// first-column value, in file order, or null when no line qualifies.
        /// </summary>
        public static List<GeneRegionList> SearchRegionPattern(string sourceFile)
        {
            int position = 0;
           
            string temp = String.Empty;
            string geneId = String.Empty;
            string symbol = String.Empty;
            string str = String.Empty;

            GeneRegion geneRegion = null;
            GeneRegionList geneRegionList = null;

            List<GeneRegion> tempGeneRegions = null;
            List<GeneRegionList> regionList = null;
            try
            {
                using (StreamReader streamReader = new StreamReader(sourceFile))
                {
                    while (!streamReader.EndOfStream)
                    {
                        // Lines with fewer than nine tab fields are skipped; column 2 is the type,
                        // 3 and 4 the start and end, 6 the strand and 8 the attributes.
                        string[] fields = streamReader.ReadLine().Split('\t');
                        if (fields.Length > 8)
                        {
                            // Substring tests ignoring case, so any type containing gene, such as
                            // pseudogene, also qualifies.
                            if (fields[2].ToLower().Contains("gene") || fields[2].ToLower().Contains("exon") || fields[2].ToLower().Contains("five_prime_utr") || fields[2].ToLower().Contains("three_prime_utr"))
                            {
                                // The first qualifying line opens a group and creates both lists,
                                // which is why they stay null when none qualifies.
                                if (string.IsNullOrEmpty(temp))
                                {
                                    temp = fields[0];
                                    tempGeneRegions = new List<GeneRegion>();
                                    regionList = new List<GeneRegionList>();
                                }
                                // A new column-0 value closes the open group; a value that comes
                                // back after another one opens a second group of the same name.
                                if (temp != fields[0])
                                {
                                    geneRegionList = new GeneRegionList();
                                    geneRegionList.GeneRegionListType = temp;
                                    geneRegionList.GeneRegions = tempGeneRegions;
                                    regionList.Add(geneRegionList);
                                    temp = fields[0];
                                    tempGeneRegions = new List<GeneRegion>();
                                }
                                if (fields[8].Contains("gene="))
                                {
                                    // Commas become semicolons so either separator ends a value,
                                    // e.g. Dbxref=GeneID:123,X:5;gene=ABC gives geneId 123 and
                                    // symbol ABC.
                                    fields[8] = fields[8].Replace(',', ';');
                                    // Adding 7 skips the text GeneID: itself.
                                    position = fields[8].IndexOf("GeneID:") + 7;
                                    str = fields[8].Substring(position);
                                    // With no semicolon after the value it runs to the end of the
                                    // attribute text, as ABC does above.
                                    position = str.IndexOf(";") > 0 ? str.IndexOf(";") : str.Length;
                                    geneId = str.Substring(0, position);

                                    position = fields[8].IndexOf("gene=") + 5;
                                    str = fields[8].Substring(position);
                                    position = str.IndexOf(";") > 0 ? str.IndexOf(";") : str.Length;
                                    symbol = str.Substring(0, position);
                                }
                                else
                                {
                                    // Only geneId is cleared, so symbol keeps the value from the
                                    // last record that had gene=.
                                    geneId = string.Empty;
                                }
                                geneRegion = new GeneRegion();
                                geneRegion.Id = geneId;
                                geneRegion.Symbol = symbol;
                                geneRegion.Strand = fields[6];
                                // Title case under the current culture, e.g. exon becomes Exon;
                                // later steps lower-case it before comparing.
                                geneRegion.Annotation = Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(fields[2]);
                                // A non-numeric start or end makes Convert.ToInt64 throw, ending
                                // the whole read.
                                geneRegion.StartIndex = Convert.ToInt64(fields[3]);
                                geneRegion.EndIndex = Convert.ToInt64(fields[4]);

                                // Each qualifying line becomes one GeneRegion in the open group,
                                // in file order.
                                tempGeneRegions.Add(geneRegion);
                            }
                        }
                    }
                    // Adds the last group, which no column-0 change closed.
                    if (tempGeneRegions != null && tempGeneRegions.Count > 0)
                    {
                        geneRegionList = new GeneRegionList();
                        geneRegionList.GeneRegionListType = temp;
                        geneRegionList.GeneRegions = tempGeneRegions;
                        regionList.Add(geneRegionList);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Error("FindPattern.cs (SearchRegionPattern(string sourceFile)): Exception - ", ex);
                throw ex;
            }
            return regionList;
        }

        /// <summary>
        /// Returns each run of at least length characters drawn only from the first characters of
        /// the selected strings, compared upper-cased, with the repeat scan's 1-based positions.
        /// Example with A and T, length 4, and GATTACG after the first line: C at position 6 closes
        /// ATTA, reported as 2 to 5.
        /// </summary>
        public static List<Sequence> SearchPatternByDiNucl(string sourceFile, int length, List<string> selectedNucleotide)
        {
            long startPos = 0;
            long preSeq = 0;

            Sequence seq = null;
            List<Sequence> seqList = new List<Sequence>();

            try
            {
                // result holds the open run; every selected character extends it at once, so
                // unlike the repeat scan there is no partial state.
                StringBuilder result = new StringBuilder();
                using (StreamReader streamReader = new StreamReader(sourceFile))
                {
                    int count = 0;
                    char[] currentChar = new char[1024];

                    while ((count = streamReader.ReadBlock(currentChar, 0, currentChar.Length)) > 0)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            // The carriage returns of Windows line endings are not positions.
                            if (currentChar[i].Equals('\r'))
                                continue;
                            char ch = char.ToUpper(currentChar[i]);

                            // Only one to four selections are handled; with any other count no
                            // case runs, so nothing is counted or appended. An empty selected
                            // string throws once its first character is read.
                            switch (selectedNucleotide.Count)
                            {
                                case 1:
                                    if (ch.Equals(char.ToUpper(selectedNucleotide[0][0])))
                                    {
                                        result.Append(ch);
                                        startPos++;
                                        // continue skips the mismatch handling below; case 4
                                        // reaches the same effect with an else chain.
                                        continue;
                                    }
                                    
                                    // Newlines leave the run open and only the first resets
                                    // startPos, as in the repeat scan.
                                    if (currentChar[i].Equals('\n'))
                                    {
                                        if (preSeq == 0)
                                            startPos = 0;
                                        preSeq++;
                                    }
                                    else
                                    {
                                        startPos++;
                                        // startPos now includes the mismatch, so the run ends one
                                        // position before it.
                                        if (result.Length >= length)
                                        {
                                            seq = new Sequence();
                                            seq.StartIndex = startPos - result.Length;
                                            seq.EndIndex = startPos - 1;
                                            seq.GeneSeq = result.ToString();
                                            seqList.Add(seq);
                                        }
                                        result = new StringBuilder();
                                    }
                                    break;

                                case 2:
                                    if (ch.Equals(char.ToUpper(selectedNucleotide[0][0])))                                    
                                    {
                                        result.Append(ch);
                                        startPos++;
                                        continue;
                                    }
                                    if (ch.Equals(char.ToUpper(selectedNucleotide[1][0])))
                                    {
                                        result.Append(ch);
                                        startPos++;
                                        continue;
                                    }                                    

                                    // Same newline and mismatch handling as the single-selection
                                    // case.
                                    if (currentChar[i].Equals('\n'))
                                    {
                                        if (preSeq == 0)
                                            startPos = 0;
                                        preSeq++;
                                    }
                                    else
                                    {
                                        startPos++;
                                        if (result.Length >= length)
                                        {
                                            seq = new Sequence();
                                            seq.StartIndex = startPos - result.Length;
                                            seq.EndIndex = startPos - 1;
                                            seq.GeneSeq = result.ToString();
                                            seqList.Add(seq);
                                        }
                                        result = new StringBuilder();
                                    }
                                    break;
                                case 3:
                                    if (ch.Equals(char.ToUpper(selectedNucleotide[0][0])))
                                    {
                                        result.Append(ch);
                                        startPos++;
                                        continue;
                                    }
                                    if (ch.Equals(char.ToUpper(selectedNucleotide[1][0])))
                                    {
                                        result.Append(ch);
                                        startPos++;
                                        continue;
                                    }
                                    if (ch.Equals(char.ToUpper(selectedNucleotide[2][0])))
                                    {
                                        result.Append(ch);
                                        startPos++;
                                        continue;
                                    }                                    

                                    if (currentChar[i].Equals('\n'))
                                    {
                                        if (preSeq == 0)
                                            startPos = 0;
                                        preSeq++;
                                    }
                                    else
                                    {
                                        startPos++;
                                        if (result.Length >= length)
                                        {
                                            seq = new Sequence();
                                            seq.StartIndex = startPos - result.Length;
                                            seq.EndIndex = startPos - 1;
                                            seq.GeneSeq = result.ToString();
                                            seqList.Add(seq);
                                        }
                                        result = new StringBuilder();
                                    }
                                    break;
                                // With A, C, G and T all chosen, a run ends only at some other
                                // character, such as N.
                                case 4:
                                    if (ch.Equals(char.ToUpper(selectedNucleotide[0][0])))
                                    {
                                        result.Append(ch);
                                        startPos++;
                                    }
                                    else if (ch.Equals(char.ToUpper(selectedNucleotide[1][0])))
                                    {
                                        result.Append(ch);
                                        startPos++;
                                    }
                                    else if (ch.Equals(char.ToUpper(selectedNucleotide[2][0])))
                                    {
                                        result.Append(ch);
                                        startPos++;
                                    }
                                    else if (ch.Equals(char.ToUpper(selectedNucleotide[3][0])))
                                    {
                                        result.Append(ch);
                                        startPos++;
                                    }
                                    else 
                                    {
                                        if (currentChar[i].Equals('\n'))
                                        {
                                            if (preSeq == 0)
                                                startPos = 0;
                                            preSeq++;
                                        }
                                        else
                                        {
                                            startPos++;
                                            if (result.Length >= length)
                                            {
                                                seq = new Sequence();
                                                seq.StartIndex = startPos - result.Length;
                                                seq.EndIndex = startPos - 1;
                                                seq.GeneSeq = result.ToString();
                                                seqList.Add(seq);
                                            }
                                            result = new StringBuilder();
                                        }
                                    }
                                    break;

                            }
                        }
                    }
                }
                // Closes a run still open at end of file; startPos is its last base.
                if (result.Length >= length)
                {
                    seq = new Sequence();
                    // E.g. ATTA ending at the last base, position 5, gives Start 2 and End 5.
                    seq.StartIndex = startPos - result.Length + 1;
                    seq.EndIndex = startPos;
                    seq.GeneSeq = result.ToString();
                    seqList.Add(seq);
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Error("FindPattern.cs (SearchPatternByDiNucl(string sourceFile, int length, List<string> selectedNucleotide)): Exception - ", ex);
                throw ex;
            }
            return seqList;
        }

        /// <summary>
        /// Rewrites each non-empty group: a gene record is replaced by its promoter and downstream
        /// regions when their lengths are positive, exons get introns inserted between them, and
        /// every other record is copied. The gene record itself is not in the output.
        /// </summary>
        public static List<GeneRegionList> GetRegionPatternWithIntron(List<GeneRegionList> listOfGeneRegions, int promoterLength, int regulatoryLength)
        {
            // startSeqPos and preSeqPos are the start and end of the last exon kept; like start
            // they sit outside the group loop, so they carry into the next group, and only a gene
            // record sets start again.
            long startSeqPos = 0;
            long preSeqPos = 0;
            bool start = true;            
            string symbol = string.Empty;

            GeneRegionList finalRegionList = null;
            List<GeneRegion> newRegionsList = null;

            List<GeneRegionList> newGeneRegionList = new List<GeneRegionList>();
            try
            {
                // An empty input gives an empty list; groups with no regions are left out.
                if (listOfGeneRegions.Count > 0)
                {
                    Log.Logger.Info("Gene Regions: ");
                    // Each group in yields at most one group out, in the same order.
                    foreach (GeneRegionList regionList in listOfGeneRegions)
                    {
                        if (regionList.GeneRegions.Count > 0)
                        {
                            newRegionsList = new List<GeneRegion>();

                            foreach (GeneRegion region in regionList.GeneRegions)
                            {
                                // Here the whole annotation must equal gene or exon, ignoring
                                // case, unlike the substring test used when reading.
                                if (region.Annotation.ToLower().Equals("gene"))
                                {
                                    GeneRegion geneRegion = new GeneRegion();
                                    // A length of zero or less skips that region.
                                    if (promoterLength > 0)
                                    {
                                        geneRegion.Id = region.Id;
                                        geneRegion.Symbol = region.Symbol;
                                        geneRegion.Strand = region.Strand;
                                        geneRegion.Annotation = "Promoter";
                                        // Promoter is the promoterLength bases before the gene
                                        // start, e.g. start 1000 and 200 gives 800 to 999; on the
                                        // minus strand the gene starts at its end, so end 5000
                                        // gives 5001 to 5200.
                                        geneRegion.StartIndex = region.Strand.Equals("-") ? region.EndIndex + 1 : region.StartIndex - promoterLength;
                                        geneRegion.EndIndex = region.Strand.Equals("-") ? region.EndIndex + promoterLength : region.StartIndex - 1;
                                        newRegionsList.Add(geneRegion);
                                    }

                                    if (regulatoryLength > 0)
                                    {
                                        // A fresh object keeps the promoter already added from
                                        // being changed.
                                        geneRegion = new GeneRegion();
                                        geneRegion.Id = region.Id;
                                        geneRegion.Symbol = region.Symbol;
                                        geneRegion.Strand = region.Strand;
                                        geneRegion.Annotation = "Downstream Regulatory Region";
                                        // Downstream region, e.g. end 5000 and 300 gives 5001 to
                                        // 5300; on the minus strand it lies before the start.
                                        geneRegion.StartIndex = region.Strand.Equals("-") ? region.StartIndex - regulatoryLength : region.EndIndex + 1;
                                        geneRegion.EndIndex = region.Strand.Equals("-") ? region.StartIndex - 1 : region.EndIndex + regulatoryLength;
                                        newRegionsList.Add(geneRegion);
                                    }
                                    // start makes the next exon begin a new intron chain for this
                                    // gene.
                                    start = true;
                                    symbol = region.Symbol;
                                }
                                else if (region.Annotation.ToLower().Equals("exon"))
                                {
                                    // An exon that goes back against the strand's order begins
                                    // the gene's next transcript.
                                    if (start || (region.Strand.Equals("+") ? region.StartIndex <= preSeqPos : region.EndIndex >= startSeqPos))
                                    {
                                        start = false;
                                        // The first exon of a gene or transcript only records its
                                        // bounds; introns lie between consecutive exons.
                                        preSeqPos = region.EndIndex;
                                        startSeqPos = region.StartIndex;
                                        newRegionsList.Add(region);
                                    }
                                    else
                                    {
                                        GeneRegion tempRegion = new GeneRegion();
                                        // The intron fills the gap to the last exon, e.g.
                                        // plus-strand exons 100-200 then 300-400 give 201 to 299;
                                        // on the minus strand exons come in falling order, so
                                        // 300-400 then 100-200 give the same intron.
                                        if (region.Strand.Equals("+"))
                                        {
                                            tempRegion.StartIndex = preSeqPos + 1;
                                            tempRegion.EndIndex = region.StartIndex - 1;
                                        }
                                        else
                                        {
                                            tempRegion.StartIndex = region.EndIndex + 1;
                                            tempRegion.EndIndex = startSeqPos - 1;
                                        }
                                        // The intron takes Id and Symbol from the exon after it.
                                        tempRegion.Id = region.Id;
                                        tempRegion.Symbol = region.Symbol;
                                        tempRegion.Strand = region.Strand;
                                        tempRegion.Annotation = "Intron";
                                        newRegionsList.Add(tempRegion);
                                        // The intron is added first, so it sits between the two
                                        // exons it separates.
                                        newRegionsList.Add(region);
                                        // Only the latest exon's bounds are kept, so each intron
                                        // is measured from the exon just before it.
                                        startSeqPos = region.StartIndex;
                                        preSeqPos = region.EndIndex;
                                    }
                                }
                                else
                                {
                                    // UTR records and any other type are copied unchanged.
                                    newRegionsList.Add(region);
                                }
                            }
                            finalRegionList = new GeneRegionList();
                            // IndexOf gives -1 when there is no dot, hence the check below.
                            int dotIndex = regionList.GeneRegionListType.IndexOf(".");
                            // The name is cut at its first dot, e.g. seq.2 becomes seq; a name
                            // without a dot is kept whole.
                            finalRegionList.GeneRegionListType = dotIndex >= 0 ? regionList.GeneRegionListType.Substring(0, dotIndex) : regionList.GeneRegionListType;
                            finalRegionList.GeneRegions = newRegionsList;
                            newGeneRegionList.Add(finalRegionList);

                            // The log shows the name before trimming.
                            Log.Logger.Info(regionList.GeneRegionListType);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Error("FindPattern.cs (GetRegionPatternWithIntron(List<GeneRegionList> listOfGeneRegions, int promoterLength, int regulatoryLength)): Exception - ", ex);
                throw ex;
            }
            return newGeneRegionList;
        }

        /// <summary>
        /// Labels each run with every region that wholly contains it, so when several do, the last
        /// in list order wins. Runs that only overlap a region, or lie outside all, keep their
        /// fields unchanged. The Sequence objects are changed in place and returned in their
        /// original order in a new list.
        /// </summary>
        public static List<Sequence> GetFinalSequenceResult(List<Sequence> seqList, List<GeneRegion> geneRegions)
        {
            List<Sequence> sequenceList = new List<Sequence>();
            try
            {
                foreach (Sequence sequence in seqList)
                {
                    foreach (GeneRegion geneRegion in geneRegions)
                    {
                        // Both ends are inclusive, e.g. a run 5 to 10 fits a region 1 to 10 but
                        // not 6 to 20.
                        if (sequence.StartIndex >= geneRegion.StartIndex && geneRegion.EndIndex >= sequence.EndIndex )
                        {
                            sequence.Id = geneRegion.Id;
                            sequence.Symbol = geneRegion.Symbol;
                            sequence.Strand = geneRegion.Strand;
                            sequence.Annotation = geneRegion.Annotation;
                        }
                    }
                    // Every run is returned, labelled or not.
                    sequenceList.Add(sequence);
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Error("FindPattern.cs (GetFinalSequenceResult(List<Sequence> seqList, List<GeneRegion> geneRegions)): Exception - ", ex);
                throw ex;
            }
            return sequenceList;
        }

        public static List<SequenceList> GetFinalGeneRegionsResult(List<SequenceList> listOfSequenceList, List<GeneRegionList> listOfGeneRegions)
        {
            SequenceList seqList = null;
            var finalList = new List<SequenceList>();
            try
            {

                // Output follows the order of the sequence lists, then of the groups; a list
                // matching no group is left out.
                foreach (SequenceList sequenceList in listOfSequenceList)
                {
                    foreach (GeneRegionList regionList in listOfGeneRegions)
                    {
                        // A group matches when its name appears anywhere in the file name, so an
                        // empty name matches every file. A list matching several groups gives one
                        // entry per group, all sharing the same Sequence objects, so labels set
                        // for one entry show in all.
                        if (sequenceList.SequenceFileName.Contains(regionList.GeneRegionListType))
                        {
                            seqList = new SequenceList();
                            seqList.SequenceFileName = sequenceList.SequenceFileName;
                            seqList.Sequences = GetFinalSequenceResult(sequenceList.Sequences, regionList.GeneRegions);
                            finalList.Add(seqList);                            
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Error("FindPattern.cs (GetFinalGeneRegionsResult(List<SequenceList> listOfSequenceList, List<GeneRegionList> listOfGeneRegions)): Exception - ", ex);
                throw ex;
            }
            return finalList;
        }
    }
}
