using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using OfficeOpenXml;
using OfficeOpenXml.Style;

public static class ExcelTool
{
    /// <summary>
    /// Copies the formatting (including merged cells, font style, background color, etc.)
    /// from a source range to a destination starting cell.
    /// </summary>
    /// <param name="worksheet">The worksheet to modify.</param>
    /// <param name="sourceStart">Address of the top-left cell of the source range (e.g. "A1").</param>
    /// <param name="sourceEnd">Address of the bottom-right cell of the source range (e.g. "E2").</param>
    /// <param name="destinationStart">Address of the cell where the format should be applied (e.g. "E2").</param>
    /// <returns>The modified worksheet.</returns>
    public static ExcelWorksheet CopyFormat(ExcelWorksheet worksheet, string sourceStart, string sourceEnd, string destinationStart)
    {
        // Letters and digits are read wherever they appear and other characters are ignored, so
        // "$AB$12" gives row 12, column 28 (1*26 + 2).
        var (sourceStartRow, sourceStartCol) = GetRowColFromCellAddress(sourceStart);
        var (sourceEndRow, sourceEndCol) = GetRowColFromCellAddress(sourceEnd);
        var (destinationStartRow, destinationStartCol) = GetRowColFromCellAddress(destinationStart);

        // Before copying, remove any merged cells in the destination range 
        // that would conflict with the merge ranges in the source.
        UnmergeConflictingCellsInDestination(
            worksheet,
            destinationStartRow,
            destinationStartCol,
            destinationStartRow + (sourceEndRow - sourceStartRow),
            destinationStartCol + (sourceEndCol - sourceStartCol));

        // Call the range-based format copy (which handles merged cells, column widths, etc.)
        CopyRangeWithMerging(worksheet, sourceStartRow, sourceStartCol, sourceEndRow, sourceEndCol, destinationStartRow, destinationStartCol);

        return worksheet;
    }

    /// <summary>
    /// Copies the formatting (including merged cells, font style, background color, etc.) from a source range to a destination cell.
    /// This overload uses explicit numeric indices.
    /// </summary>
    public static ExcelWorksheet CopyFormat(ExcelWorksheet worksheet, int sourceStartRow, int sourceStartCol, int sourceEndRow, int sourceEndCol,
                                              int destinationStartRow, int destinationStartCol)
    {
        // First remove conflicting merged cells in destination.
        UnmergeConflictingCellsInDestination(
            worksheet,
            destinationStartRow,
            destinationStartCol,
            destinationStartRow + (sourceEndRow - sourceStartRow),
            destinationStartCol + (sourceEndCol - sourceStartCol));

        CopyRangeWithMerging(worksheet, sourceStartRow, sourceStartCol, sourceEndRow, sourceEndCol, destinationStartRow, destinationStartCol);
        return worksheet;
    }

    #region Helper methods

    /// <summary>
    /// Converts a cell address like "C6" to a tuple (row, column) of integers.
    /// </summary>
    private static (int, int) GetRowColFromCellAddress(string cellAddress)
    {
        int col = 0;
        int row = 0;
        // Letters build a base-26 column number and digits a base-10 row number. An address with
        // no digits gives row 0.
        foreach (var c in cellAddress)
        {
            if (char.IsLetter(c))
            {
                // Convert letters to numbers (A=1, B=2, ..., Z=26)
                col = col * 26 + (char.ToUpper(c) - 'A' + 1);
            }
            else if (char.IsDigit(c))
            {
                row = row * 10 + (c - '0');
            }
        }
        return (row, col);
    }

    /// <summary>
    /// Removes (un‑merges) any merged cell ranges in the destination worksheet that start within the specified range.
    /// </summary>
    /// <param name="worksheet">The target worksheet.</param>
    /// <param name="startRow">The starting row index of the destination range.</param>
    /// <param name="startCol">The starting column index.</param>
    /// <param name="endRow">The ending row index.</param>
    /// <param name="endCol">The ending column index.</param>
    private static void UnmergeConflictingCellsInDestination(ExcelWorksheet worksheet, int startRow, int startCol, int endRow, int endCol)
    {
        // Collect merged ranges that start within the destination range.
        List<string> conflictingRanges = new List<string>();
        // Matches are only collected here and unmerged in a second loop, so the collection being
        // enumerated is not changed inside this loop.
        foreach (string mergedRange in worksheet.MergedCells)
        {
            if (string.IsNullOrEmpty(mergedRange))
                continue; // Skip empty entries

            try
            {
                var mergedRangeObj = worksheet.Cells[mergedRange];
                // Only merges whose top-left cell lies in the destination are removed. A merge
                // that starts above or left of it and reaches into it is kept.
                if (mergedRangeObj.Start.Row >= startRow && mergedRangeObj.Start.Row <= endRow &&
                    mergedRangeObj.Start.Column >= startCol && mergedRangeObj.Start.Column <= endCol)
                {
                    conflictingRanges.Add(mergedRange);
                }
            }
            catch (Exception ex)
            {
                // A merge entry that cannot be resolved is written to the console and skipped
                // rather than stopping the copy.
                Console.WriteLine($"Error processing merge range '{mergedRange}': {ex.Message}");
            }
        }

        // Unmerge the conflicting ranges.
        foreach (string rangeAddress in conflictingRanges)
        {
            worksheet.Cells[rangeAddress].Merge = false;
        }
    }

    public static string EmptyToZero(string value)
    {
        if (string.IsNullOrWhiteSpace(value))
            return "0";
        return value;
    }

    /// <summary>
    /// Normalizes an Arabic name by cleaning unnecessary parts,
    /// unifying letters, and unifying the ending.
    /// </summary>
    /// <param name="name">The name to normalize.</param>
    /// <returns>The normalized name.</returns>
    public static string NormalizeName(string name)
    {
        // Null and empty input both give an empty string, so CheckName never compares null.
        if (String.IsNullOrEmpty(name))
            return string.Empty;

        // Remove double spaces
        name = name.Replace("  ", " ");

        // Remove diacritics
        string diacriticsPattern = @"[\u064B-\u065F\u0670\u06D6-\u06ED]";
        // These ranges cover Arabic combining marks, so marked and unmarked spellings compare
        // equal.
        name = Regex.Replace(name, diacriticsPattern, "");

        // Adjust "عبد" constructs
        name = name.Replace("عبد ", "عبد")
                   .Replace("ذو ", "ذو");

        // Unify letters: replace Alef variants with plain Alef
        name = name.Replace("أ", "ا")
                   .Replace("إ", "ا")
                   .Replace("آ", "ا");

        // Unify ending: if a word ends with "ة", replace it with "ه"
        string[] words = name.Split(' ');
        // The ending is replaced in each word, not only at the end of the whole name.
        for (int i = 0; i < words.Length; i++)
        {
            if (words[i].EndsWith("ة"))
            {
                words[i] = words[i].Substring(0, words[i].Length - 1) + "ه";
            }
        }
        name = string.Join(" ", words);

        // Trimming happens after the split and join, so leading or trailing spaces only leave
        // empty words that the trim drops.
        return name.Trim();
    }

    /// <summary>
    /// Compares two names after normalization.
    /// </summary>
    public static bool CheckName(string name1, string name2)
    {
        name1 = NormalizeName(name1);
        name2 = NormalizeName(name2);
        // A prefix in either direction counts as a match, so a first name alone matches the full
        // name. An empty or blank name matches every name.
        return name1 == name2 || name1.StartsWith(name2) || name2.StartsWith(name1);
    }

    /// <summary>
    /// Copies the range of cells from the source to the destination, preserving merged cells and column widths.
    /// For merged cells, it simply re‑merges the corresponding range in the destination.
    /// (Merged cells values are copied as part of the full range copying.)
    /// </summary>
    private static void CopyRangeWithMerging(ExcelWorksheet worksheet, int sourceStartRow, int sourceStartCol, int sourceEndRow, int sourceEndCol,
                                             int destinationStartRow, int destinationStartCol)
    {
        // Every source value and style is read before any cell is written, so a destination that
        // overlaps the source block still gets the source's original cells. A block whose end lies
        // before its start copies nothing.
        int sourceRowCount = Math.Max(0, sourceEndRow - sourceStartRow + 1);
        int sourceColCount = Math.Max(0, sourceEndCol - sourceStartCol + 1);
        object[,] sourceValues = new object[sourceRowCount, sourceColCount];
        int[,] sourceStyleIDs = new int[sourceRowCount, sourceColCount];
        for (int row = sourceStartRow; row <= sourceEndRow; row++)
        {
            for (int col = sourceStartCol; col <= sourceEndCol; col++)
            {
                ExcelRange sourceCell = worksheet.Cells[row, col];
                sourceValues[row - sourceStartRow, col - sourceStartCol] = sourceCell.Value;
                sourceStyleIDs[row - sourceStartRow, col - sourceStartCol] = sourceCell.StyleID;
            }
        }

        // Copy each cell's value and style (merged cells are handled separately)
        for (int row = sourceStartRow; row <= sourceEndRow; row++)
        {
            for (int col = sourceStartCol; col <= sourceEndCol; col++)
            {
                // The destination cell keeps the same offset from the destination start that the
                // source cell has from the source start.
                ExcelRange destCell = worksheet.Cells[
                    row - sourceStartRow + destinationStartRow,
                    col - sourceStartCol + destinationStartCol
                ];

                destCell.Value = sourceValues[row - sourceStartRow, col - sourceStartCol];
                // The style index is copied, so the destination cell takes the source cell's style
                // within this workbook.
                destCell.StyleID = sourceStyleIDs[row - sourceStartRow, col - sourceStartCol];
            }
        }

        // Get all merged ranges in the source region.
        List<ExcelRangeBase> sourceMergedRanges = new List<ExcelRangeBase>();
        foreach (string mergedRange in worksheet.MergedCells)
        {
            if (string.IsNullOrEmpty(mergedRange))
                continue;

            ExcelRange range = worksheet.Cells[mergedRange];
            // Only merges lying entirely inside the source block are copied. A merge crossing its
            // edge is not reproduced.
            if (range.Start.Row >= sourceStartRow && range.End.Row <= sourceEndRow &&
                range.Start.Column >= sourceStartCol && range.End.Column <= sourceEndCol)
            {
                sourceMergedRanges.Add(range);
            }
        }


        // Merge the corresponding ranges in the destination.
        foreach (ExcelRangeBase sourceRange in sourceMergedRanges)
        {
            int relativeStartRow = sourceRange.Start.Row - sourceStartRow + destinationStartRow;
            int relativeStartCol = sourceRange.Start.Column - sourceStartCol + destinationStartCol;
            int relativeEndRow = sourceRange.End.Row - sourceStartRow + destinationStartRow;
            int relativeEndCol = sourceRange.End.Column - sourceStartCol + destinationStartCol;
            
            // A destination range that already reports as merged is left as it is.
            if (!worksheet.Cells[relativeStartRow, relativeStartCol, relativeEndRow, relativeEndCol].Merge)
            {
                try
                {
                    // A failed merge shows a message and the copy goes on with the remaining
                    // merges, widths and heights.
                    worksheet.Cells[relativeStartRow, relativeStartCol, relativeEndRow, relativeEndCol]
                         .Merge = true;
                }
                catch
                {
                    MessageBox.Show("يرجى ادخال المواد اولا");
                }
            }
        }

        // Copy column widths and row heights from the source area. They too are all read before
        // any is set, so an overlapping destination gets the source's original sizes.
        double[] sourceWidths = Enumerable.Range(sourceStartCol, sourceColCount).Select(col => worksheet.Column(col).Width).ToArray();
        double[] sourceHeights = Enumerable.Range(sourceStartRow, sourceRowCount).Select(row => worksheet.Row(row).Height).ToArray();
        for (int col = sourceStartCol; col <= sourceEndCol; col++)
        {
            // Widths and heights are set on whole columns and rows, so other cells in those
            // columns and rows change size as well.
            worksheet.Column(col - sourceStartCol + destinationStartCol).Width = sourceWidths[col - sourceStartCol];
        }
        for (int row = sourceStartRow; row <= sourceEndRow; row++)
        {
            worksheet.Row(row - sourceStartRow + destinationStartRow).Height = sourceHeights[row - sourceStartRow];
        }
    }

    #endregion
}
