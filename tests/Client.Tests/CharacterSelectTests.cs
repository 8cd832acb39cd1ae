/*
 * Drives the character-select screen through its controls and checks the result in two places: the
 * client's GameSettings lists and the server's Server.World. Each test opens the screen with its
 * own distinct name, so characters made by one test do not show up in another. A test makes
 * characters with CreateCharacter, then polls with StepUntil until the server's reply has reached
 * the screen, and only then asserts. Server-side records are read, and in one case edited, through
 * the world.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The character-select screen's jobs, against the game server stand-in.
public class CharacterSelectTests : ClientHarness
{
    [Fact]
    public void CreatedCharactersAreListedAndNamesAreChecked()
    {
        OpenCharacterSelect("sel_create");
        // The assert runs straight after the click, with no stepping, so the empty-name message is
        // set by the client itself and no server reply is involved.
        CreateCharacter("", "btnWarr");
        Assert.Equal("请输入角色名!", TextOf("lblCreateMessage"));
        Type("txtCharName", "selA");
        Click("btnCreateChar");
        // A successful create does two things: it fills the selected character's name label and it
        // turns the enter button on.
        Assert.True(StepUntil(() => TextOf("lblCharName1") == "selA" && Obj("btnCharSelect").activeSelf));
        // The same name with a different job has to reach the server to be refused. Assert.Single
        // then proves the list still holds only selA.
        CreateCharacter("selA", "btnWizard");
        Assert.True(StepUntil(() => TextOf("lblCreateMessage") == "已经存在相同角色名，请更换角色名！"));
        Assert.Single(GameSettings.humInfoList);
    }

    [Fact]
    public void PickedSlotEntersTheGame()
    {
        OpenCharacterSelect("sel_enter");
        // Empty slots, before and after a character is made, keep the one selected.
        Click("btnSelect4");
        CreateCharacter("selB1", "btnWarr");
        // The list is checked for null first because it only exists once the server has sent it.
        Assert.True(StepUntil(() => GameSettings.humInfoList != null && GameSettings.humInfoList.Count == 1));
        CreateCharacter("selB2", "btnWizard");
        Assert.True(StepUntil(() => GameSettings.humInfoList.Count == 2));
        Click("btnSelect2");
        Click("btnSelect3");
        // lblCharName1 names the selected character, not slot 1. Slot 2 holds selB2, and the click
        // on the empty slot 3 leaves selB2 selected.
        Assert.Equal("selB2", TextOf("lblCharName1"));
        Click("btnCharSelect");
        // humData comes from the server, so the wait covers both the scene change and its arrival.
        // The test expects the btnWizard job to arrive as 1.
        Assert.True(StepUntil(() => EngineHost.CurrentSceneName == "GameMainPhone" && GameSettings.humData != null));
        Assert.Equal("selB2", GameSettings.humData.sChrName);
        Assert.Equal(1, GameSettings.humData.btJob);
    }

    [Fact]
    public void ConfirmedDeleteRemovesTheCharacter()
    {
        OpenCharacterSelect("sel_delete");
        CreateCharacter("selC1", "btnWarr");
        Assert.True(StepUntil(() => GameSettings.humInfoList != null && GameSettings.humInfoList.Count == 1));
        CreateCharacter("selC2", "btnWarr");
        Assert.True(StepUntil(() => GameSettings.humInfoList.Count == 2));
        // btnDelete1 targets the first listed character, selC1. It only opens ConfirmTips, and
        // nothing is removed until btnConfirm is clicked.
        Click("btnDelete1");
        Assert.Equal("你确认删除【selC1】吗？", Obj("ConfirmTips").GetComponentInChildren<Text>().text);
        Click("btnConfirm");
        Assert.True(StepUntil(() => GameSettings.humInfoList.Count == 1));
        Assert.Equal("selC2", GameSettings.humInfoList[0].sChrName);
        Assert.Null(Server.World.FindHumByName("selC1"));
    }

    [Fact]
    public void RenameKeepsLengthAndTakenNameRules()
    {
        OpenCharacterSelect("sel_rename");
        CreateCharacter("selD1", "btnWarr");
        Assert.True(StepUntil(() => GameSettings.humInfoList != null && GameSettings.humInfoList.Count == 1));
        CreateCharacter("selD2", "btnWarr");
        Assert.True(StepUntil(() => GameSettings.humInfoList.Count == 2));
        // ChangeName is called directly on the screen's component rather than through a button.
        GameSelCharactorControl screen = Obj("GameSelCharactor").GetComponent<GameSelCharactorControl>();
        Type("newCharName", "ninechars");
        screen.ChangeName();
        // This is asserted without stepping, so a nine-character name is refused on the client as
        // over the limit.
        Assert.Equal("角色名过长", TextOf("lblMessage"));
        // selD1 is short enough to pass the client check, but the server refuses it as taken.
        Type("newCharName", "selD1");
        screen.ChangeName();
        Assert.True(StepUntil(() => TextOf("lblMessage") == "改名失败！"));
        // The selected character is renamed.
        Click("btnSelect2");
        Type("newCharName", "selD3");
        screen.ChangeName();
        Assert.True(StepUntil(() => TextOf("lblMessage") == "改名成功！"));
        Assert.True(StepUntil(() => GameSettings.humInfoList.Exists(h => h.sChrName == "selD3")));
        // Only the selected character changed: selD2 no longer exists and selD1 is still there.
        Assert.Null(Server.World.FindHumByName("selD2"));
        Assert.NotNull(Server.World.FindHumByName("selD1"));
    }

    [Fact]
    public void BannedCharacterShowsItsTimeLeftAndCannotEnter()
    {
        OpenCharacterSelect("sel_banned");
        CreateCharacter("selE1", "btnWarr");
        Assert.True(StepUntil(() => TextOf("lblCharName1") == "selE1"));
        // Banned state is written straight into the server's record, under the world's lock: the
        // GM-deleted flag plus a fresh modification date.
        lock (Server.World)
        {
            HumInfoOf("selE1").boGMDeleted = true;
            HumInfoOf("selE1").dModDate = DateTime.Now;
        }
        // The second create brings a fresh list to the client, and that list carries the ban that
        // the time-left label then shows.
        CreateCharacter("selE2", "btnWarr");
        Assert.True(StepUntil(() => TextOf("lblCharName1LeftTime").StartsWith("被封停[还剩")));
        Click("btnCharSelect");
        // The condition is never true, so the client simply runs for the whole limit. After that
        // the scene is unchanged and the loading image stays off.
        StepUntil(() => false, 1);
        Assert.Equal("GameSelCharactorPhone", EngineHost.CurrentSceneName);
        Assert.False(Obj("loading").GetComponent<Image>().enabled);
    }

    /// <summary>
    /// Returns the server-side HumInfo for a character name. The lookup result is used without a
    /// null check, so the name must exist in the world.
    /// </summary>
    static Components.Entities.HumInfo HumInfoOf(string name)
    {
        return Server.World.FindHumByName(name).Info;
    }
}
