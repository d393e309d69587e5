/*
 * Exercises the inventory screen and the unlock gauge, through UI taps and through direct calls on
 * the item, save and gauge objects. The static helpers read what is on screen: Game and Local
 * shorten the managers, Selected reads an item's select marker, and AvatarMesh and WeaponShown
 * inspect the user's actor. The tests cover paging and tabs, buying with gold, refusing
 * table-locked items, and selections kept in the save and across a relaunch. They also cover two
 * wins filling the gauge, claiming the item through the ad popup either on the result screen or
 * later in the inventory, the lock rules by unlock key, and the gauge moving to its next key.
 */
using System.Linq;
using lorveVel;
using UnityEngine;
using Xunit;

// J13 inventory, J14 unlock gauge and claiming; the lock, buy, select and gauge rules they rest on.
public class InventoryTests : GameTest
{
    static GameManager Game => GameManager.Instance;
    static LocalFile Local => LocalFile.Instance;

    /// <summary>
    /// GameObject.Find only returns active objects, so the item has to be on the page and tab
    /// currently shown, or this throws.
    /// </summary>
    static bool Selected(string item)
    {
        return GameObject.Find(item).GetComponent<InvenItem>().select.activeSelf;
    }

    /// <summary>
    /// Buying a skin swaps the sharedMesh of the SkinnedMeshRenderer on the actor's "mesh" child,
    /// and its name is compared with the skin name.
    /// </summary>
    static SkinnedMeshRenderer AvatarMesh => Game.UserActor.transform.Find("mesh").GetComponent<SkinnedMeshRenderer>();

    /// <summary>
    /// The weapon counts as shown when the MeshRenderer under the actor's AttackWeaponSpot is
    /// enabled; choosing a dance hides it.
    /// </summary>
    static bool WeaponShown => Game.UserActor.GetComponentInChildren<AttackWeaponSpot>().GetComponentInChildren<MeshRenderer>().enabled;

    [Fact]
    public void InventoryPagesTabsBuysSelectsAndRefusesLockedItems()
    {
        Launch();
        // The intro camera position is kept so that closing the inventory can be checked to return
        // exactly to it.
        Vector3 introCamera = Camera.main.transform.position;

        Play("tap Inventory", "wait 1");
        // Opening the inventory moves the camera to the stage's own inventory camera point.
        Assert.Equal(Game.currentStage.inventoryCameraTrans.position, Camera.main.transform.position);
        Assert.True(Selected("FBI White"));
        Assert.False(Selected("FBI Blue"));
        Assert.True(GameObject.Find("FBI Black").GetComponent<InvenItem>().itemlock.activeSelf);

        // Each Next turns one page: the dance Salsa Dancing is on page two, and the Rifle, with
        // two active tier markers, is on page three.
        Play("tap Next");
        Assert.NotNull(GameObject.Find("Salsa Dancing"));
        Play("tap Next");
        Assert.Equal(2, GameObject.Find("Rifle").GetComponent<InvenItem>().tiers.Cast<Transform>().Count(t => t.gameObject.activeSelf));
        // Two Previous taps return to the skins page, where the next taps are aimed.
        Play("tap Previous", "tap Previous");

        // Too little gold, then enough: bought, paid and worn.
        Play("tap FBI Blue");
        // A fresh save holds 0 gold, so the purchase fails with the BuyFailed sound and FBI White
        // stays worn.
        Assert.True(Printed("sound: BuyFailed"));
        Assert.Equal(0, Local.GameOptionData.gold);
        Assert.True(Selected("FBI White") && !Local.HaveSkin("FBI Blue"));
        Game.UI.SetCoins(700);
        Play("tap FBI Blue");
        // With 700 gold, buying leaves 600, so FBI Blue costs 100. It is selected at once, and
        // both its mesh and its skin colour reach the avatar.
        Assert.Equal(600, Local.GameOptionData.gold);
        Assert.Equal("600", Game.UI.goldText.text);
        Assert.True(Selected("FBI Blue") && !Selected("FBI White"));
        Assert.Equal("FBI Blue", AvatarMesh.sharedMesh.name);
        Assert.Equal(Game.gameData.GetSkin("FBI Blue").SkinColor, AvatarMesh.materials.First(m => m.name.Contains("Skin")).color);

        // Still locked by the unlock table: refused.
        output.Clear();
        Play("tap FBI Black");
        Assert.True(Printed("sound: ButtonFailed"));
        Assert.False(Local.HaveSkin("FBI Black"));

        Play("tap Dances", "tap Salsa Dancing");
        Assert.True(Game.UserActor.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Salsa Dancing"));
        // Choosing a dance plays it on the avatar and hides the weapon while the inventory is
        // open.
        Assert.False(WeaponShown);
        Play("tap Weapons", "tap Rifle");
        Assert.Equal("Rifle", WeaponManager.Instance.WeaponData.name);
        // By now the dance and the rifle have taken the remaining 600 gold together.
        Assert.Equal(0, Local.GameOptionData.gold);

        Play("tap Close", "wait 1");
        Assert.Equal(introCamera, Camera.main.transform.position);
        Assert.True(WeaponShown);
        Play("tap TouchToPlay", "wait 1", "tap Aim", "wait 1");
        // In the scope, the field of view is the x of the rifle's first zoom entry.
        Assert.Equal(Game.gameData.GetWeapon("Rifle").zoomFovList[0].x, Camera.main.fieldOfView);

        // A reset and relaunch read everything back from the save files, so the bought skin and
        // weapon come back as they were.
        Engine.Reset();
        Launch();
        Assert.Equal("FBI Blue", AvatarMesh.sharedMesh.name);
        Assert.Equal("Rifle", WeaponManager.Instance.WeaponData.name);
    }

    [Fact]
    public void InventoryClosedAtOnceBringsTheIntroButtonsBack()
    {
        Launch();
        Play("tap Inventory", "tap Close", "wait 1");
        // Closing straight after opening still brings back the inventory button, the stage bar and
        // the minigun button, with the button at full scale.
        Assert.True(Game.UI.inventoryButton.activeSelf && Game.UI.stageStep.gameObject.activeSelf && Game.UI.minigunButton.gameObject.activeSelf);
        Assert.Equal(Vector3.one, Game.UI.inventoryButton.transform.localScale);
    }

    // Two wins fill the gauge of key 1 (FBI Black): 50 each of 100.
    void WinTwice()
    {
        // Each forced win adds 50 to the gauge; Replay restarts the stage before the second win.
        Launch();
        Play("tap TouchToPlay");
        Game.GameFinished(true, 0);
        Play("wait 10");
        Assert.Equal(50, Local.UnlockItemSaveData.currentValue);
        Assert.Equal("50%", Game.UI.resultUI.unlockItemUI.percentText.text);
        Game.Replay();
        Play("wait 2", "tap TouchToPlay");
        Game.GameFinished(true, 0);
        Play("wait 10");
    }

    [Fact]
    public void FullGaugeOffersTheItemAndItsAdAddsIt()
    {
        // After the second win the gauge is full: the get button shows, the fill's colour factor
        // is 0, and the saved current key has already moved on to 2.
        WinTwice();
        UnlockItemUI unlock = Game.UI.resultUI.unlockItemUI;
        Assert.True(unlock.getButton.activeInHierarchy);
        Assert.Equal(0f, unlock.fill.GetComponent<Coffee.UIEffects.UIEffect>().colorFactor);
        Assert.Equal(2, Saved<UnlockItemSaveDatas>("UnlockItemSaveDatas.data").currentKey);

        // With the ad service inactive, tapping GetItem opens the test popup, and confirming it
        // grants the item.
        TestService.Instance.ISAdActive = false;
        Play("tap GetItem", "wait 1");
        Assert.True(Game.UI.testFrame.testPopup.gameObject.activeSelf);
        Play("tap PopupOkay", "wait 1");

        // The claimed skin is in the inventory save, the aura and star effects play, and the get
        // button is gone.
        Assert.Contains("FBI Black", Saved<InventorySaveData>("InventorySaveDatas.data").skins);
        Assert.True(unlock.fxAura.activeSelf && unlock.fxStar.activeSelf);
        Assert.False(unlock.getButton.activeSelf);
    }

    [Fact]
    public void LeavingAFullGaugeKeepsTheItemBehindAnAdInTheInventory()
    {
        WinTwice();
        // Leaving with Next without claiming records key 1 as an item still waiting behind an ad.
        Play("tap Next");
        Assert.Equal(new[] { 1 }, Saved<UnlockItemSaveDatas>("UnlockItemSaveDatas.data").unlockSaveKey);

        // The relaunch keeps the earlier saves. In the inventory FBI Black still shows its lock,
        // and one confirmed popup unlocks it, removes key 1 from the waiting list and saves the
        // skin.
        LaunchAt(1);
        TestService.Instance.ISAdActive = false;
        Play("tap Inventory", "wait 1");
        InvenItem black = GameObject.Find("FBI Black").GetComponent<InvenItem>();
        Assert.True(black.itemlock.activeSelf);

        Play("tap FBI Black", "tap PopupOkay");

        Assert.False(black.itemlock.activeSelf);
        Assert.Empty(Saved<UnlockItemSaveDatas>("UnlockItemSaveDatas.data").unlockSaveKey);
        Assert.Contains("FBI Black", Saved<InventorySaveData>("InventorySaveDatas.data").skins);
    }

    [Fact]
    public void LocksFollowTheUnlockImageTheTableAndTheKeysBelowTheCurrentOne()
    {
        Launch();
        ItemData black = Game.gameData.GetItem("FBI Black");
        ItemData pistol = Game.gameData.GetItem("Pistol");
        ItemData blue = Game.gameData.GetItem("FBI Blue");
        // This skin shares FBI Black's unlock field but has no row in the unlock table, and it is
        // not locked, so the table decides the lock.
        SkinData unlisted = ScriptableObject.CreateInstance<SkinData>();
        unlisted.name = "Unlisted";
        unlisted.unlock = black.unlock;

        Assert.True(black.Islock() && pistol.Islock());
        Assert.False(blue.Islock());
        Assert.False(unlisted.Islock());
        // Keys come from the unlock table: 1 for FBI Black, 3 for Pistol, and -1 for FBI Blue,
        // which has no row.
        Assert.Equal(1, black.GetUnlockTableKey());
        Assert.Equal(3, pistol.GetUnlockTableKey());
        Assert.Equal(-1, blue.GetUnlockTableKey());

        // Key 1 passed: FBI Black is free (AD-locked only while its key waits), key 3 not yet.
        Local.UnlockItemSaveData.currentKey = 2;
        Assert.False(black.Islock());
        Assert.True(pistol.Islock());
        Assert.False(black.IsADlock());
        // Only a key below the current one, here 1 under 2, makes an item AD-locked once it is
        // listed. Key 3 is not yet reached, so listing it leaves Pistol only plain-locked.
        Local.UnlockItemSaveData.unlockSaveKey.Add(1);
        Assert.True(black.IsADlock());
        Local.UnlockItemSaveData.unlockSaveKey.Add(3);
        Assert.False(pistol.IsADlock());
    }

    [Fact]
    public void SelectingAnOwnedItemSavesExactlyThatSelection()
    {
        Launch();
        // The dance and the rifle are added to the save directly, so selecting them costs no gold.
        Local.AddDance("Salsa Dancing");
        Local.AddWeapon("Rifle");
        Local.InventorySaveDataSave();
        Play("tap Inventory", "wait 1", "tap Dances", "tap Salsa Dancing");

        // Choosing a dance changes only the dance selection: the skin and the default weapon stay,
        // and Applause loses its marker.
        InventorySaveData saved = Saved<InventorySaveData>("InventorySaveDatas.data");
        Assert.Equal("Salsa Dancing", saved.selectDance);
        Assert.Equal("FBI White", saved.selectSkin);
        Assert.Equal(LocalFile.DefaultWeapon, saved.selectWeapon);
        Assert.False(Selected("Applause"));

        // Choosing the rifle and then the skin already worn keeps the dance choice. The owned
        // dances stay in the order Applause, then Salsa Dancing.
        Play("tap Weapons", "tap Rifle", "tap Skins", "tap FBI White");
        saved = Saved<InventorySaveData>("InventorySaveDatas.data");
        Assert.Equal("Rifle", saved.selectWeapon);
        Assert.Equal("Salsa Dancing", saved.selectDance);
        Assert.Equal(new[] { "Applause", "Salsa Dancing" }, saved.dances);
    }

    [Fact]
    public void GaugeSavedAtItsMaximumMovesToTheNextKey()
    {
        Launch();
        UnlockItemUI unlock = Game.UI.resultUI.unlockItemUI;
        // The result panel's gauge is switched on so that UpdateItemData can be called without
        // finishing a stage.
        unlock.gameObject.SetActive(true);
        ItemData black = Game.gameData.GetItem("FBI Black");

        // With the value at 50 and the maximum at 100, the saved key stays 1, 50 is saved, and the
        // state is None.
        unlock.UpdateItemData(black, 0, 50, 100);
        Assert.Equal(1, Saved<UnlockItemSaveDatas>("UnlockItemSaveDatas.data").currentKey);
        Assert.Equal(50, Saved<UnlockItemSaveDatas>("UnlockItemSaveDatas.data").currentValue);
        Assert.Equal(UnlockItemUI.UnlockItemState.None, unlock.unlockItemState);

        // Reaching 100 of 100 moves the saved key to 2, resets the value to 0 and puts the gauge
        // in its Lock state.
        unlock.UpdateItemData(black, 50, 100, 100);
        Assert.Equal(2, Saved<UnlockItemSaveDatas>("UnlockItemSaveDatas.data").currentKey);
        Assert.Equal(0, Saved<UnlockItemSaveDatas>("UnlockItemSaveDatas.data").currentValue);
        Assert.Equal(UnlockItemUI.UnlockItemState.Lock, unlock.unlockItemState);
    }
}
