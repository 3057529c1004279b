/*
 * Checks MasterSheetTool's grade bands and the status it builds from a subject count and a fail
 * count.
 */
using Xunit;

public class MasterSheetToolTests
{
    /// <summary>
    /// Each lower bound is inclusive, so 49.99 and 89.99 fall into the band below.
    /// </summary>
    [Theory]
    [InlineData(49.99, "ضعيف")]
    [InlineData(50, "مقبول")]
    [InlineData(60, "متوسط")]
    [InlineData(70, "جيد")]
    [InlineData(89.99, "جيد جدا")]
    [InlineData(90, "امتياز")]
    public void DegreeToGradeUsesExclusiveBounds(double degree, string grade)
    {
        Assert.Equal(grade, MasterSheetTool.degreeToGrade(degree));
    }

    [Fact]
    public void GetStudentStatusAllowsResitUpToHalfRoundedUp()
    {
        // For 7 subjects the resit limit is 7/2 rounded up, which is 4.
        Assert.Equal("ناجح", MasterSheetTool.GetStudentStatus(7, 0));
        Assert.Equal("مكمل بـ 4 ماده", MasterSheetTool.GetStudentStatus(7, 4));
        Assert.Equal("راسب بـ 5 ماده", MasterSheetTool.GetStudentStatus(7, 5));
    }
}
