using System.Collections.Generic;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Jobs that stay on the client: the settings file and the event dispatcher.
public class LocalJobsTests
{
    [Fact]
    public void SettingsSavedToTheDataFolderComeBackOnRead()
    {
        string dir = Path.Combine(Path.GetTempPath(), "client-tests-" + Path.GetRandomFileName());
        System.Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
        GameSettings.uemail = "tester";
        GameSettings.sellBlue = true;
        GameSettings.sellLevel = 12;
        GameSettings.SaveXMLSettings();
        Assert.True(File.Exists(Path.Combine(dir, "GameSettings.xml")));

        GameSettings.uemail = string.Empty;
        GameSettings.sellBlue = false;
        GameSettings.sellLevel = 0;
        GameSettings.ReadXMLSettings();
        Assert.Equal("tester", GameSettings.uemail);
        Assert.True(GameSettings.sellBlue);
        Assert.Equal(12, GameSettings.sellLevel);
    }

    [Fact]
    public void DispatchedEventReachesOnlyItsOwnListenersOnTick()
    {
        List<string> got = new List<string>();
        EventDispatcher.Instance().RegistEventListener("TestEventA", eb => got.Add("A:" + eb.eventValue));
        EventDispatcher.Instance().RegistEventListener("TestEventB", eb => got.Add("B:" + eb.eventValue));
        EventDispatcher.Instance().DispatchEvent("TestEventA", 7);
        Assert.Empty(got);
        EventDispatcher.Instance().OnTick();
        Assert.Equal(new[] { "A:7" }, got);
    }
}
