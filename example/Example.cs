using System;
using System.Globalization;
using System.IO;
using OfficeOpenXml;

public static class Example
{
    /// <summary>
    /// Writes a small master sheet: a header block copied with ExcelTool.CopyFormat,
    /// then one row per degree with its grade, and prints the student's status.
    /// </summary>
    /// <param name="args">The output .xlsx path, then the degrees (an empty one counts as 0).</param>
    public static int Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.WriteLine("usage: mono example/bin/Debug/net48/Example.exe OUT.xlsx DEGREE...");
            return 1;
        }

        using (var package = new ExcelPackage())
        {
            ExcelWorksheet worksheet = package.Workbook.Worksheets.Add("Master");
            worksheet.Cells["A1"].Value = "الدرجات";
            worksheet.Cells["A1:B1"].Merge = true;
            worksheet.Cells["A1"].Style.Font.Bold = true;
            worksheet.Cells["A2"].Value = "الدرجة";
            worksheet.Cells["B2"].Value = "التقدير";
            worksheet.Column(1).Width = 25;
            worksheet.Row(1).Height = 30;
            ExcelTool.CopyFormat(worksheet, "A1", "B2", "D1");

            int failCount = 0;
            for (int i = 1; i < args.Length; i++)
            {
                double degree = double.Parse(ExcelTool.EmptyToZero(args[i]), CultureInfo.InvariantCulture);
                string grade = MasterSheetTool.degreeToGrade(degree);
                if (degree < 50)
                    failCount++;
                worksheet.Cells[i + 2, 1].Value = degree;
                worksheet.Cells[i + 2, 2].Value = grade;
                Console.WriteLine($"{degree} {grade}");
            }

            Console.WriteLine(MasterSheetTool.GetStudentStatus(args.Length - 1, failCount));
            package.SaveAs(new FileInfo(args[0]));
        }
        return 0;
    }
}
