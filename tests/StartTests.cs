using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    [Fact]
    public void NewGameLoadsLevelOneWithThePlayerAtItsStart()
    {
        actorObject player = Play.NewGame(1);

        Assert.Equal("level1", SceneManager.GetActiveScene().name);
        Assert.Equal(GameState.Play, GameController.Instance.CurrentGameState);
        Assert.Equal(Scenes.PlayerStart, player.transform.position);
        Assert.True(ES3.FileExists("SaveFile1.es3"));
        Assert.Empty(Engine.Exceptions);
    }
}
