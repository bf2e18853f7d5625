using Xunit;

public class StartTests
{
    [Fact]
    public void NewPlayerStartsInTheFirstLevel()
    {
        Play.Start();
        Assert.Equal(4, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        Assert.Contains("Letter_A", Play.Show());
    }
}
