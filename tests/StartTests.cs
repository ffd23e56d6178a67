/*
 * Converts markers.csv from reaper to reaper at 25 fps and checks that the written csv keeps the
 * input rows.
 */
using System.IO;
using Xunit;

namespace DrateLor.Tests
{
    public class StartTests : TestBase
    {
        [Fact]
        public void ReaperCsvIsWrittenInsideTheOutputFolder()
        {
            string[] rows = Convert("markers.csv", "reaper", "reaper", "0", Path.Combine("Reaper", "markers.csv"));

            Assert.Equal(new[] { "#,Name,Start,Color", "M1,Intro,0:00:05:00,FF0000", "M2,Verse,0:01:10:12," }, rows);
        }
    }
}
