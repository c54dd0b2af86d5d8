// Every test plays the game through the host, as a user would, on a data folder of its own.
using System;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class HostTest : IDisposable
{
    readonly string m_DataDir = Path.Combine(Path.GetTempPath(), "braingame-test-" + Guid.NewGuid().ToString("N"));

    protected HostTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", m_DataDir);
        Host.Start();
    }

    // Does each action in turn and returns the screen after the last one.
    protected static string Do(params string[] lines)
    {
        return lines.Select(Host.Do).ToList().Last(); // ToList runs every action; Last() alone would run only the last
    }

    protected static string SignUp(string name = "Bob", string email = "bob@example.com", string password = "secret1")
    {
        Host.RunUntilFirstPage();
        return Do("click UIGetStartedButton", "click UISignUpWithEmailButton", "type Name " + name, "type Email " + email,
            "type Password " + password, "click UISignUpButton", "wait 3");
    }

    public void Dispose()
    {
        Host.Stop();
        Directory.Delete(m_DataDir, true);
    }
}
