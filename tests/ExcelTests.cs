/*
 * Builds workbooks with ExcelFile, saves them to a MemoryStream and reads them back through NPOI's
 * HSSF reader. This checks text format, numbers, colours, borders, cell notes, sheet names, the
 * file name and templates. ExcelFile's SetCellValue takes the column first and then the row, while
 * the Cell helper here takes the row first. For example, SetCellValue(2, 1, "42") is read back as
 * Cell(sheet, 1, 2).
 */
using System.IO;
using MELVOLIN.ZenvoTec.Utils;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;

namespace MelvolinZenvoTec.Tests
{
    public class ExcelTests
    {
        static string NewDir()
        {
            // A random folder name under the temp path. The first test only passes it to SetDMInfo
            // and saves to a stream, so it is never created there.
            return Path.Combine(Path.GetTempPath(), "xls_" + Path.GetRandomFileName());
        }

        static ICell Cell(ISheet sheet, int row, int col)
        {
            // Maps 1-based row and column to NPOI's 0-based indices.
            return sheet.GetRow(row - 1).GetCell(col - 1);
        }

        // Excel output, read back through NPOI
        [Fact]
        public void ExcelFile_TwoSheetsTextFormatColourBorderNote()
        {
            ExcelFile xls = new ExcelFile();
            xls.SetDMInfo(NewDir(), "20240101120000", "list");
            xls.SetTextFormat(1, 2, 1, 1);
            xls.SetCellValue(1, 1, "007");
            xls.SetCellValue(1, 2, "0012");
            xls.SetCellValue(2, 1, "42");
            xls.SetRangeColor(1, 2, 1, 2, 3);
            xls.SetRangeBorder(2, 2, 1, 2, 1);
            xls.SetMark(1, 2, "二重");
            xls.SetCurSheet(2);
            xls.SetCellValue(1, 1, "第二");
            xls.SetSheetName(2, "明細");

            MemoryStream ms = new MemoryStream();
            Assert.Equal(0, xls.SaveFile(ms));
            // The file name is the SetDMInfo timestamp and name followed by .xls.
            Assert.Equal("20240101120000list.xls", xls.GetFileName());

            // The stream is copied into a fresh MemoryStream so NPOI reads from position 0.
            IWorkbook book = new HSSFWorkbook(new MemoryStream(ms.ToArray()));
            Assert.Equal(2, book.NumberOfSheets);
            Assert.Equal("第二", Cell(book.GetSheet("明細"), 1, 1).StringCellValue);

            ISheet sheet = book.GetSheetAt(0);
            // the text-format column keeps its leading zeros; the next column becomes a number
            Assert.Equal("007", Cell(sheet, 1, 1).StringCellValue);
            Assert.Equal("0012", Cell(sheet, 2, 1).StringCellValue);
            // The text-format cell's style carries the "@ " format.
            Assert.Equal("@ ", Cell(sheet, 1, 1).CellStyle.GetDataFormatString());
            Assert.Equal(CellType.Numeric, Cell(sheet, 1, 2).CellType);
            Assert.Equal(42, Cell(sheet, 1, 2).NumericCellValue);
            // colour index 3 is red (HSSF palette 10) on all four cells
            foreach (ICell c in new ICell[] { Cell(sheet, 1, 1), Cell(sheet, 1, 2), Cell(sheet, 2, 1), Cell(sheet, 2, 2) })
            {
                Assert.Equal(FillPattern.SolidForeground, c.CellStyle.FillPattern);
                Assert.Equal(10, c.CellStyle.FillForegroundColor);
            }
            // The border was set only on row 2, so B2 has a thin top border and A1 has none.
            Assert.Equal(BorderStyle.Thin, Cell(sheet, 2, 2).CellStyle.BorderTop);
            Assert.Equal(BorderStyle.None, Cell(sheet, 1, 1).CellStyle.BorderTop);
            Assert.Equal("二重", Cell(sheet, 1, 2).CellComment.String.String);
            Assert.Null(Cell(sheet, 1, 1).CellComment);
        }

        // a template keeps its own contents and extension; a later value for a cell wins
        [Fact]
        public void ExcelFile_Template()
        {
            string dir = NewDir();
            Directory.CreateDirectory(dir);
            string temp = Path.Combine(dir, "temp.xls");
            HSSFWorkbook tb = new HSSFWorkbook();
            tb.CreateSheet("表").CreateRow(0).CreateCell(0).SetCellValue("氏名");
            // The template is a real one-sheet .xls on disk with 氏名 in A1.
            using (FileStream fs = File.Create(temp)) tb.Write(fs, false);

            ExcelFile xls = new ExcelFile();
            xls.SetDMInfo(dir, "20240101120000", "out");
            Assert.True(xls.SetTemplate(temp));
            xls.SetCellValue(1, 2, "山田");
            // The same cell is set twice; the later value is saved.
            xls.SetCellValue(1, 2, "田中");
            MemoryStream ms = new MemoryStream();
            Assert.Equal(0, xls.SaveFile(ms));

            // The template's sheet name 表 and its own cell survive alongside the new value in A2.
            ISheet sheet = new HSSFWorkbook(new MemoryStream(ms.ToArray())).GetSheet("表");
            Assert.Equal("氏名", Cell(sheet, 1, 1).StringCellValue);
            Assert.Equal("田中", Cell(sheet, 2, 1).StringCellValue);
        }
    }
}
