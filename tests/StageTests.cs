using Xunit;

public class StageTests
{
    [Fact]
    public void Stage0ButtonClears()
    {
        string output = Play.Run("0Stage", "wait 3.5", "look Button_TOP", "click", "wait 12");
        Assert.Contains("CLEAR", output);
        Assert.Contains("[scene] 3 1Stage", output);
    }
}
