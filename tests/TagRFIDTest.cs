/*
 * Checks that LerRFID gives an empty string when no tag is present, then polls it while a Python
 * process started with 0a1b2c3d runs, and expects that UID back in upper case.
 */
using System.Diagnostics;
using System.Threading;
using Xunit;

public class TagRFIDTest
{
    [Fact]
    public void LerRFIDReturnsTheUidOfTheTagOnTheReader()
    {
        ReaderRFID.IReaderRFIDClass reader = new LerRFID.TagRFID();
        Assert.Equal("", reader.LerRFID());
        using (var tag = Process.Start("python3", "../../../../stubs/tag.py 0a1b2c3d"))
        {
            string uid = "";
            // Polls up to 50 times at 100 ms each, about five seconds in all, and stops at the
            // first non-empty UID.
            for (int tries = 0; tries < 50 && uid == ""; tries++)
            {
                Thread.Sleep(100);
                uid = reader.LerRFID();
            }
            tag.Kill();
            Assert.Equal("0A1B2C3D", uid);
        }
    }
}
