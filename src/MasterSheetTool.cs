/*
 * Turns a numeric degree into a grade label, and a count of failed subjects into a status string.
 */
using System;

public class MasterSheetTool
{
    public static string degreeToGrade(double degree)
    {
        switch (degree)
        {
            // Cases run in order, so each band includes its lower bound, and 90 or above takes the
            // default.
            case var d when d < 50: return "ضعيف";
            case var d when d < 60: return "مقبول";
            case var d when d < 70: return "متوسط";
            case var d when d < 80: return "جيد";
            case var d when d < 90: return "جيد جدا";
            default: return "امتياز";
        }
    }

    /// <summary>
    /// تحديد حالة الطالب بناءً على عدد المواد الراسبة
    /// </summary>
    public static string GetStudentStatus(double subjectCount, int failCount)
    {
        // Ceiling rounds odd counts up: with 7 subjects the limit is 4, so failing 4 gives the
        // middle status.
        double halfCount = Math.Ceiling(subjectCount / 2);

        if (failCount == 0)
            return "ناجح";
        if (failCount <= halfCount)
            return $"مكمل بـ {failCount} ماده";

        return $"راسب بـ {failCount} ماده";
    }
}
