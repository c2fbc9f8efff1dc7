/*
 * Checks that FileWriter.IsFileInUse is true while an exclusive FileShare.None handle holds a temp
 * file. It is false once that handle closes, and false for a path that does not exist.
 */
using nTrackAnnotator.Common;
using System.IO;
using Xunit;

namespace nTrackAnnotator.Tests
{
    public class FileWriterTests
    {
        [Fact]
        public void FileIsInUseOnlyWhileAnotherHandleHoldsIt()
        {
            string path = FindPatternTests.WriteFile("x");
            using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.None))
            {
                Assert.True(FileWriter.IsFileInUse(path));
            }
            Assert.False(FileWriter.IsFileInUse(path));
            Assert.False(FileWriter.IsFileInUse(path + ".missing"));
        }
    }
}
