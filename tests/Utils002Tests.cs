/*
 * Unit tests for the field-text helpers, the batch data file, the CLUtils compressor and the image
 * template, all run locally in fresh temp folders from NewDir. SampleBatch builds one fixed batch
 * of two images, two entry steps, entered data and one property, and AssertSample checks those
 * same values. The two load tests therefore differ only in how the file on disk was produced. The
 * template tests share the Template XML, whose nested group and loop regions have coordinates that
 * must be offset by their containers.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using EMUtils.CommonClass;
using MELVOLIN.ZenvoTec.Utils;
using Xunit;

namespace MelvolinZenvoTec.Tests
{
    public class Utils002Tests
    {
        // field text pack / split / compare / diff
        [Fact]
        public void FieldText_PackSplitCompareDiff()
        {
            List<string> items = new List<string> { "a", "b|c", "" };
            // The expected text shows combStrs wrapping each item in double quotes, doubling each
            // | inside an item and joining items with |; divStr reverses this, keeping the empty
            // last item.
            string packed = ItemsStrUtil.combStrs(items);
            Assert.Equal("\"a\"|\"b||c\"|\"\"", packed);
            Assert.Equal(items, ItemsStrUtil.divStr(packed));
            Assert.Equal(new List<string> { "x" }, ItemsStrUtil.divStr(ItemsStrUtil.combStrs(new List<string> { "x" })));

            Assert.Equal(0, ItemsStrUtil.GetDiffChars("abcd", "abcd"));
            // Positions are compared one by one: abcd and abxd differ only at c/x, giving 1.
            Assert.Equal(1, ItemsStrUtil.GetDiffChars("abcd", "abxd"));
            // Items are compared in pairs: a/z gives 1, b|c against b|d gives 1 and the empty
            // items match, so 2. In the next check the packed text is 13 characters and "a" is 3;
            // the first three match and each of the ten extra characters counts, giving 10.
            Assert.Equal(2, ItemsStrUtil.GetGroupDiffChars(packed, ItemsStrUtil.combStrs(new List<string> { "z", "b|d", "" })));
            // lists of different lengths are compared as whole strings
            Assert.Equal(10, ItemsStrUtil.GetGroupDiffChars(packed, "\"a\""));
        }

        static string NewDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "t002_" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return dir;
        }

        static EntryData SampleBatch()
        {
            EntryData ed = new EntryData();
            // AddImg returns the new image's index, 0 and then 1.
            Assert.Equal(0, ed.AddImg("img1", 120));
            Assert.Equal(1, ed.AddImg("img2", 80));
            Assert.Equal(120, ed.getImgSByID(1));
            // Each new step gets 0; the load test shows a repeated name is refused with -1.
            Assert.Equal(0, ed.addEntryStep("E1", "typist1"));
            Assert.Equal(0, ed.addEntryStep("E2", "typist2"));
            // Data is stored per image index and step name, the same pair getDataByT reads it back
            // by.
            Assert.True(ed.addData(0, "E1", "山田", ""));
            Assert.True(ed.addData(1, "E2", "123", ""));
            ed.setPropValue(1, "ans", "42");
            return ed;
        }

        static void AssertSample(EntryData ed)
        {
            Assert.Equal(2, ed.getImgsCnt());
            Assert.Equal("img2", ed.getImgNByID(1));
            Assert.Equal("typist2", ed.getTypist("E2"));
            // E1 and E2 are taken, so the next free name for E is E3.
            Assert.Equal("E3", ed.makeWorkName("E"));
            string v = "";
            // v is filled by ref, so one variable serves both reads.
            ed.getDataByT(0, "E1", ref v);
            Assert.Equal("山田", v);
            ed.getDataByT(1, "E2", ref v);
            Assert.Equal("123", v);
            Assert.Equal("42", ed.getPropValue(1, "ans"));
        }

        // a .data file saved (gzip body) and loaded back
        [Fact]
        public void EntryData_SaveAndLoad()
        {
            string file = Path.Combine(NewDir(), "sub", "b.data");
            Assert.True(SampleBatch().saveDataFile(file));
            // The saved file must begin with the byte 0x11, ahead of the compressed body.
            Assert.Equal(0x11, File.ReadAllBytes(file)[0]);
            EntryData back = new EntryData();
            Assert.Equal(0, back.loadDataFile(file));
            AssertSample(back);
            // a step already there is refused
            Assert.Equal(-1, back.addEntryStep("E1 ", "x"));
        }

        // zlib bodies (0x78 0x9C) go through CLUtils
        [Fact]
        public void EntryData_LoadsZlibBody_AndCLUtilsKeepsZlibRules()
        {
            byte[] xml = Encoding.UTF8.GetBytes(SampleBatch().getDataText());
            // The destination is 64 bytes larger than the input so this short text fits; zl is the
            // capacity going in and the written length coming out.
            byte[] z = new byte[xml.Length + 64];
            uint zl = (uint)z.Length;
            Assert.Equal(0, CLUtils.CLCompress(z, ref zl, xml, (uint)xml.Length));
            Assert.Equal(0x78, z[0]);
            Assert.Equal(0x9C, z[1]);

            string file = Path.Combine(NewDir(), "z.data");
            using (FileStream fs = File.Create(file))
            {
                // The same leading 0x11 byte as saveDataFile, then only the zl bytes actually
                // produced.
                fs.WriteByte(0x11);
                fs.Write(z, 0, (int)zl);
            }
            EntryData back = new EntryData();
            Assert.Equal(0, back.loadDataFile(file));
            AssertSample(back);

            // destination too small: -5, then a bigger one gives the length back
            uint small = 10;
            // A 10-byte destination is too small, and -5 is zlib's buffer error code.
            Assert.Equal(-5, CLUtils.CLUncompress(new byte[10], ref small, z, zl));
            // big starts at the exact original length, so the output fills outBuf completely and
            // the whole array can be compared.
            uint big = (uint)xml.Length;
            byte[] outBuf = new byte[big];
            Assert.Equal(0, CLUtils.CLUncompress(outBuf, ref big, z, zl));
            Assert.Equal(xml, outBuf);
            uint tooSmall = 4;
            Assert.Equal(-5, CLUtils.CLCompress(new byte[4], ref tooSmall, xml, (uint)xml.Length));
            // a damaged checksum is refused
            z[zl - 1] ^= 0xFF;
            // The last byte is part of the Adler-32 at the end of the zlib stream, and -3 is
            // zlib's data error code.
            Assert.Equal(-3, CLUtils.CLUncompress(outBuf, ref big, z, zl));
        }

        /// <summary>
        /// Region 1 and group 2 (regions 3 and 4) sit directly under the root, while region 6 and
        /// group 7 lie in the row of loop 5, which starts at y 100, with coordinates relative to
        /// it.
        /// </summary>
        const string Template =
            "<IMGREGS TEMPID=\"7\" ANG=\"0\">" +
            "<REG X=\"10\" Y=\"10\" W=\"100\" H=\"20\" CTRLNO=\"1\" E=\"1\"/>" +
            "<REGGROUP CTRLNO=\"2\" MODE=\"水平\"><REG X=\"10\" Y=\"40\" W=\"50\" H=\"20\" CTRLNO=\"3\"/>" +
            "<REG X=\"70\" Y=\"40\" W=\"50\" H=\"20\" CTRLNO=\"4\"/></REGGROUP>" +
            "<REGLOOP X=\"0\" Y=\"100\" W=\"300\" H=\"100\" CTRLNO=\"5\" ROWNUM=\"1\" DockArea=\"9\">" +
            "<REGROW ISVALID=\"1\" X=\"0\" Y=\"0\" W=\"300\" H=\"50\">" +
            "<REG X=\"5\" Y=\"5\" W=\"40\" H=\"20\" CTRLNO=\"6\"/>" +
            "<REGGROUP CTRLNO=\"7\" DockArea=\"9\"><REG X=\"60\" Y=\"5\" W=\"40\" H=\"20\" CTRLNO=\"8\"/></REGGROUP>" +
            "</REGROW></REGLOOP><LINE X=\"0\" Y=\"90\" W=\"300\" H=\"2\" IsV=\"0\"/></IMGREGS>";

        // a template with a REGGROUP and a docking REGLOOP loaded, saved, reloaded, real rectangles read
        [Fact]
        public void ImageTemp_LoadSaveRealRects()
        {
            ImageTemp t = new ImageTemp();
            Assert.Equal(0, t.LoadFromXml(Template));
            string file = Path.Combine(NewDir(), "t.xml");
            Assert.Equal(0, t.saveTempFile(file));
            ImageTemp back = new ImageTemp();
            Assert.Equal(0, back.loadTempFile(file));

            Assert.Equal(7, back.getTempID());
            // Region 1 lies directly under the root, so its real rectangle equals its XML values.
            Assert.Equal(new Rectangle(10, 10, 100, 20), back.getRealRect(back.findReg(1, 0, "")));
            int g = back.findReg(2, 0, "");
            Assert.True(back.isGroup(g));
            // For a group under the root, real and stored item rectangles coincide; item 1 is
            // region 4 and item 0 is region 3.
            Assert.Equal(new Rectangle(70, 40, 50, 20), back.getGItemRealRect(g, 1));
            Assert.Equal(new Rectangle(10, 40, 50, 20), back.getGItemRect(g, 0));

            // the whole template moved: root region, group and line
            back.MoveAllArea(5, 7);
            // MoveAllArea adds 5 to every X and 7 to every Y: region 1 goes from 10,10 to 15,17
            // and the group's item 1 from 70,40 to 75,47.
            Assert.Equal(new Rectangle(15, 17, 100, 20), back.getRealRect(back.findReg(1, 0, "")));
            Assert.Equal(new Rectangle(75, 47, 50, 20), back.getGItemRealRect(g, 1));
            Assert.Equal(new Point(5, 98), back.GetLineStartP(0));
        }

        // the dock region absorbed by a row's group must not shift the row's REG members' Seq
        [Fact]
        public void ImageTemp_DockedRowKeepsSeqInStep()
        {
            ImageTemp t = new ImageTemp();
            Assert.Equal(0, t.LoadFromXml(Template));
            // Passing the loop's control number 5 finds region 6 inside the loop; the result is a
            // Seq that getCtrlNoBySeq maps back to 6.
            int seq = t.findReg(6, 0, "5");
            Assert.Equal(6, t.getCtrlNoBySeq(seq));
            // The real rectangle adds the offsets of the row (0,0) and of the loop (0,100), so 5,5
            // becomes 5,105.
            Assert.Equal(new Rectangle(5, 105, 40, 20), t.getRealRect(seq));
            int g = t.findReg(7, 0, "5");
            Assert.True(t.isGroup(g));
            // Region 8 in group 7 is offset the same way, 60,5 becoming 60,105.
            Assert.Equal(new Rectangle(60, 105, 40, 20), t.getGItemRealRect(g, 0));
        }
    }
}
