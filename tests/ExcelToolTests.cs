/*
 * Checks ExcelTool on in-memory sheets that are never saved. The CopyFormat cases cover copying
 * values, bold, merges, widths and heights; clearing only the merges that start in the
 * destination; a destination that overlaps its source; and address parsing. The string cases cover
 * EmptyToZero, NormalizeName and CheckName.
 */
using OfficeOpenXml;
using Xunit;

public class ExcelToolTests
{
    /// <summary>
    /// A sheet whose block A1:C2 has a value in A1, A1 bold, A1:B1 merged,
    /// a wider column A and a taller row 1.
    /// </summary>
    private static ExcelWorksheet SheetWithHeaderBlock(ExcelPackage package)
    {
        ExcelWorksheet worksheet = package.Workbook.Worksheets.Add("Sheet1");
        worksheet.Cells["A1"].Value = "الاسم";
        worksheet.Cells["A1"].Style.Font.Bold = true;
        worksheet.Cells["A1:B1"].Merge = true;
        worksheet.Column(1).Width = 30;
        worksheet.Row(1).Height = 40;
        return worksheet;
    }

    [Fact]
    public void CopyFormatByAddressCopiesValueStyleMergeWidthAndHeight()
    {
        using (var package = new ExcelPackage())
        {
            // Moving A1:C2 to E4 shifts it four columns right and three rows down, so A1 lands on
            // E4 and the A1:B1 merge becomes E4:F4.
            ExcelWorksheet worksheet = ExcelTool.CopyFormat(SheetWithHeaderBlock(package), "A1", "C2", "E4");

            Assert.Equal("الاسم", worksheet.Cells["E4"].Value);
            Assert.True(worksheet.Cells["E4"].Style.Font.Bold);
            Assert.Contains("E4:F4", worksheet.MergedCells);
            Assert.Equal(30, worksheet.Column(5).Width);
            Assert.Equal(40, worksheet.Row(4).Height);
        }
    }

    [Fact]
    public void CopyFormatByNumbersUnmergesOnlyMergesStartingInTheDestination()
    {
        using (var package = new ExcelPackage())
        {
            ExcelWorksheet worksheet = SheetWithHeaderBlock(package);
            // F5:G5 starts inside the destination block E4:G5 and must go; C5:E5 starts at C5,
            // outside it, so it must survive even though it covers E5.
            worksheet.Cells["F5:G5"].Merge = true;
            worksheet.Cells["C5:E5"].Merge = true;

            ExcelTool.CopyFormat(worksheet, 1, 1, 2, 3, 4, 5);

            Assert.DoesNotContain("F5:G5", worksheet.MergedCells);
            Assert.Contains("C5:E5", worksheet.MergedCells);
            Assert.Contains("E4:F4", worksheet.MergedCells);
        }
    }

    [Fact]
    public void CopyFormatIntoItsOwnSourceBlockCopiesTheOriginalCells()
    {
        using (var package = new ExcelPackage())
        {
            ExcelWorksheet worksheet = package.Workbook.Worksheets.Add("Sheet1");
            worksheet.Cells["A1"].Value = 1;
            worksheet.Cells["A1"].Style.Font.Bold = true;
            worksheet.Cells["B2"].Value = 4;
            worksheet.Column(1).Width = 30;
            worksheet.Column(2).Width = 12;
            worksheet.Row(1).Height = 40;
            worksheet.Row(2).Height = 20;

            // Destination B2 lies inside source A1:B2, so these asserts hold only if each source
            // cell, width and height is read before a write overwrites it: B2 takes A1's 1, and C3
            // takes B2's original 4 without bold.
            ExcelTool.CopyFormat(worksheet, "A1", "B2", "B2");

            Assert.Equal(1, worksheet.Cells["B2"].Value);
            Assert.Equal(4, worksheet.Cells["C3"].Value);
            Assert.False(worksheet.Cells["C3"].Style.Font.Bold);
            Assert.Equal(12, worksheet.Column(3).Width);
            Assert.Equal(20, worksheet.Row(3).Height);
        }
    }

    [Fact]
    public void CopyFormatReadsLettersAsColumnAndDigitsAsRow()
    {
        using (var package = new ExcelPackage())
        {
            ExcelWorksheet worksheet = package.Workbook.Worksheets.Add("Sheet1");
            worksheet.Cells["A1"].Value = 7;

            // AB is 1*26+2 = 28 and the dollar signs are skipped, so the value must land at row
            // 12, column 28.
            ExcelTool.CopyFormat(worksheet, "A1", "A1", "$AB$12");

            Assert.Equal(7, worksheet.Cells[12, 28].Value);
        }
    }

    [Fact]
    public void EmptyToZeroTurnsOnlyBlanksIntoZero()
    {
        // Whitespace-only text counts as blank, and any other text such as "85" comes back
        // unchanged.
        Assert.Equal("0", ExcelTool.EmptyToZero(null));
        Assert.Equal("0", ExcelTool.EmptyToZero(""));
        Assert.Equal("0", ExcelTool.EmptyToZero("   "));
        Assert.Equal("85", ExcelTool.EmptyToZero("85"));
    }

    [Fact]
    public void NormalizeNameUnifiesSpellings()
    {
        // The expected results trim the name, join split compound names, drop diacritics, turn
        // hamza and madda alef into plain alef and turn final taa marbuta into haa; null gives an
        // empty string.
        Assert.Equal("عبدالله احمد فاطمه", ExcelTool.NormalizeName(" عبد اللَّه أحمد فاطمة "));
        Assert.Equal("ذوالفقار اسراء امنه", ExcelTool.NormalizeName("ذو الفقار إسراء آمنة"));
        Assert.Equal("", ExcelTool.NormalizeName(null));
    }

    [Fact]
    public void CheckNameMatchesEqualNamesAndPrefixes()
    {
        // Names match when they are equal after normalizing, or when one is a leading run of the
        // other's words, in either order.
        Assert.True(ExcelTool.CheckName("عبد الله أحمد", "عبدالله احمد"));
        Assert.True(ExcelTool.CheckName("عبدالله", "عبد الله أحمد"));
        Assert.True(ExcelTool.CheckName("عبد الله أحمد", "عبدالله"));
        Assert.False(ExcelTool.CheckName("فاطمة علي", "فاطمة حسن"));
    }
}
