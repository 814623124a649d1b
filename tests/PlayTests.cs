using UnityEngine;
using Xunit;

public class PlayTests : Game
{
    [Fact]
    public void SwipingAPotScoresItsPointsAndCountsIt()
    {
        ToGame();
        GameObject pot = Play(10, "pot");
        Swipe(pot);
        Assert.False(pot.activeSelf);
        Assert.Equal("25", TextOf("HUD", "Score"));
        Assert.Equal(1, Find("ScriptsHolder").GetComponent<SwipeController>().TotalPots);
    }
}
