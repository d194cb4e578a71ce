using Xunit;
using static Play;

public class MenuTests
{
    [Fact]
    public void RulesPagesAndBackWithEscape()
    {
        Begin(nameof(RulesPagesAndBackWithEscape));
        Do("press Rules", "press RulesNext");
        Assert.Contains("Rules 2/3", Screen());
        Do("key escape");
        Assert.Contains("button Battle1v1", Screen());
    }
}
