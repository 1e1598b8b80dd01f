using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Drives the example's host with the commands a user types. The engine stand-in's state is
/// static, as Unity's is, so the tests run one at a time in this class and set what each needs.
/// </summary>
public class GameTests
{
    readonly StringWriter output = new StringWriter();
    readonly Host host;

    public GameTests()
    {
        Console.SetOut(output);
        host = new Host();
    }

    void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            host.Run(line);
        }
    }

    [Fact]
    public void Start_LoadingOpensTheMainMenu()
    {
        Assert.Contains("scene Loading\nscene MainMenu\n", output.ToString().Replace("\r", ""));
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }
}
