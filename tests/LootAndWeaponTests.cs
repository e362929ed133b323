/*
 * Each test builds a fresh scene with PlayerTests.Play, which replays the typed lines it is given,
 * then sends more lines through Game.Do and checks the scene objects, the UI and the text each
 * line returns. Row reads one row of a UI list as "name count" text and gives null for a hidden
 * row, so a whole list can be compared at once. Screens runs several lines in order and joins
 * their returned text, so a test can search the log lines they produced. The asserts show that
 * "loot n" takes the nth listed row, counted from 1.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// loot, inventory, weapons, shooting, reloading, slot icons, sounds and timed events, through the example's scene and typed lines
public class LootAndWeaponTests
{
    /// <summary>
    /// Child 1 holds the name and child 2 the count: a row showing "5.56mm" and "30" gives "5.56mm
    /// 30", and a gun row with an empty count gives "SCAR-L ".
    /// </summary>
    static string Row(Transform rows, int i) =>
        rows.GetChild(i).gameObject.activeSelf ? rows.GetChild(i).GetChild(1).GetComponent<Text>().text + " " + rows.GetChild(i).GetChild(2).GetComponent<Text>().text : null;

    /// <summary>
    /// string.Concat enumerates the Select, so the lines run in the order given.
    /// </summary>
    static string Screens(Game game, params string[] lines) => string.Concat(lines.Select(game.Do));

    [Fact]
    public void LootNearbyIsListedAndTheToggleHidesIt()
    {
        var game = PlayerTests.Play();
        // The null fifth row shows that only four pickups are listed, and that the two ammo stacks
        // stay separate rows on the ground.
        Assert.Equal(new[] { "SCAR-L ", "M416 ", "5.56mm 30", "5.56mm 20", null }, Enumerable.Range(0, 5).Select(i => Row(game.lootRows, i)));
        Assert.Equal("SCAR-LIcon", game.lootRows.GetChild(0).GetChild(0).GetComponent<Image>().sprite.name);
        Screens(game, "loottoggle", "wait 0.1");
        Assert.False(game.canvas.lootPanel.gameObject.activeSelf);
        Assert.True(game.canvas.lootPanelToggler.activeSelf);
        Screens(game, "loottoggle", "wait 0.1");
        Assert.True(game.canvas.lootPanel.gameObject.activeSelf);
        // Walking 100 units away takes the player out of reach, so after a second both the panel
        // and its toggler are hidden.
        game.Do("move 0 100");
        game.Do("wait 1");
        Assert.False(game.canvas.lootPanel.gameObject.activeSelf);
        Assert.False(game.canvas.lootPanelToggler.activeSelf);
    }

    [Fact]
    public void AmmoStacksInTheInventoryAndGunsFillSlotOneThenTwo()
    {
        var game = PlayerTests.Play();
        // The two stacks of 30 and 20 merge into one inventory row of 50, and the second inventory
        // row stays hidden.
        Assert.Contains("log: sound: ammoPickup", Screens(game, "loot 3", "wait 0.1"));
        Assert.Equal("5.56mm 20", Row(game.lootRows, 2));
        game.Do("loot 3");
        Assert.Equal("5.56mm 50", Row(game.canvas.inventory.itemsParent, 0));
        Assert.Null(Row(game.canvas.inventory.itemsParent, 1));
        // The first gun goes to slot 1 and is drawn at once, which turns on the gun controls, the
        // slot 1 highlight and the rifle animator controller.
        game.Do("loot 1");
        Assert.Same(game.scar, game.player.slot1.gunData);
        Assert.Equal(1, game.player.curSlotNumber);
        Assert.True(game.player.slot1.gameObject.activeSelf);
        Assert.True(game.canvas.gunControls.All(c => c.activeSelf));
        Assert.True(game.canvas.weaponSlot1Selected.activeSelf);
        Assert.Same(game.player.rifle, game.player.anim.runtimeAnimatorController);
        game.Do("wait 0.5");
        // The second gun fills slot 2 and is shown on the back at weaponSlot2Position, while slot
        // 1 stays current.
        game.Do("loot 1");
        Assert.Same(game.m416, game.player.slot2.gunData);
        Assert.Equal(1, game.player.curSlotNumber);
        Assert.True(game.player.slot2.weaponInBack.gameObject.activeSelf);
        Assert.Equal(game.player.weaponSlot2Position.localPosition, game.player.slot2.weaponInBack.localPosition);
    }

    [Fact]
    public void AGunPickedUpWithBothSlotsFullReplacesTheOneInHandOrSlotOne()
    {
        // One case leaves the slot 1 gun in hand and the other holsters it. Both end with the M16
        // in slot 1, and the second entry of weapons is hidden both in hand and on the back.
        foreach (var hands in new[] { "wait 0.1", "slot 1" })
        {
            var game = PlayerTests.Play("loot 1", "wait 0.5", "loot 1", "wait 0.5", hands, "wait 1.5", "move 0 -100", "wait 0.5", "release", "wait 0.2", "loot 1");
            Assert.Same(game.m16, game.player.slot1.gunData);
            Assert.True(game.player.slot1.gameObject.activeSelf);
            Assert.False(game.player.weapons[1].gameObject.activeSelf || game.player.weapons[1].weaponInBack.gameObject.activeSelf);
        }
    }

    [Fact]
    public void InventoryToggleAndMoreItemsThanRowsLogsAnErrorAndChangesNothing()
    {
        var game = PlayerTests.Play("loot 3", "inventory");
        Assert.False(game.canvas.inventory.gameObject.activeSelf);
        // The earlier "inventory" line hid the panel, so this second one shows it again.
        game.Do("inventory");
        Assert.True(game.canvas.inventory.gameObject.activeSelf);
        // Four items against fewer rows only logs an error, and the row shown before stays as it
        // was.
        var four = Enumerable.Range(0, 4).Select(i => new lootsListItem(new PickupItem { name = "item" + i }, 1)).ToList();
        game.canvas.inventory.updateInventory(four);
        Assert.Contains("error: Not enough listItems in inventory to show!!!", Debug.log);
        Assert.Equal("5.56mm 30", Row(game.canvas.inventory.itemsParent, 0));
    }

    [Fact]
    public void SlotButtonDrawsTheOtherGunAndTheSameSlotHolsters()
    {
        var game = PlayerTests.Play("loot 1", "wait 0.5", "loot 1", "wait 0.5");
        // Drawing slot 2 plays the DrawGun state on animator layer 1, and after a second the slot
        // 1 gun is on the back.
        Assert.Contains("log: sound: drawGun", game.Do("slot 2"));
        Assert.True(game.player.anim.GetCurrentAnimatorStateInfo(1).IsName("DrawGun"));
        game.Do("wait 1");
        Assert.Equal(2, game.player.curSlotNumber);
        Assert.True(game.player.slot2.gameObject.activeSelf);
        Assert.True(game.player.slot1.weaponInBack.gameObject.activeSelf);
        Assert.True(game.canvas.weaponSlot2Selected.activeSelf);
        // Pressing the current slot again holsters it, which sets curSlotNumber to 0 and clears
        // the controls and both highlights.
        game.Do("slot 2");
        game.Do("wait 1");
        Assert.Equal(0, game.player.curSlotNumber);
        Assert.False(game.canvas.gunControls[0].activeSelf);
        Assert.False(game.canvas.weaponSlot1Selected.activeSelf || game.canvas.weaponSlot2Selected.activeSelf);
    }

    [Fact]
    public void ShootingFiresAtTheFireRateWithFlashRecoilDecalAndRedCrosshair()
    {
        // The gun starts with 5 rounds. The 0.8 s wait lets aiming settle, and then each 0.0333 s
        // frame in which roundsInMag drops counts as one shot.
        var game = PlayerTests.Play("loot 3", "loot 1", "aim", "shoot", "wait 0.8");
        var gun = game.player.slot1;
        var fired = new List<int>();
        var screens = "";
        for (int frame = 0; frame < 25; frame++)
        {
            int before = gun.roundsInMag;
            screens += game.Do("wait 0.0333");
            if (gun.roundsInMag == before) continue;
            fired.Add(frame);
            Assert.True(gun.muzzleFlash.activeSelf);
            Assert.Equal(0, game.crosshair.center.color.g);
        }
        // Shots five frames apart make about 0.167 s between rounds.
        Assert.Equal(5, fired[1] - fired[0]);
        Assert.Contains("log: SHOOT : target", screens);
        Assert.Contains("log: sound: SCAR-LFire", screens);
        // Recoil moves both cameras' Y axis away from 0.5.
        Assert.NotEqual(0.5f, game.normalCam.m_YAxis.Value);
        Assert.NotEqual(0.5f, game.aimCam.m_YAxis.Value);
        var decal = Object.FindObjectsOfType<Transform>().First(t => t.name == "bulletHole(Clone)");
        // The decal lands at z 11.75, with its up vector along -z, facing back toward the player.
        Assert.Equal(11.75f, decal.position.z, 3);
        Assert.Equal(-1, (decal.rotation * Vector3.up).z, 3);
        game.Do("wait 0.4");
        Assert.False(gun.muzzleFlash.activeSelf);
        // With 30 rounds in the inventory, emptying the mag starts a reload on its own.
        Assert.Equal(0, gun.roundsInMag);
        Assert.True(game.player.reloading);
    }

    [Fact]
    public void ABoxNearerThanTheMuzzleBlocksFiring()
    {
        var game = PlayerTests.Play("loot 1", "aim", "wait 1");
        // Standing at z 11.5 puts the box closer than the muzzle, so shooting fires nothing, and
        // both aiming and the crosshair turn off.
        game.player.transform.position = new Vector3(0, 0, 11.5f);
        game.Do("shoot");
        game.Do("wait 1");
        Assert.Equal(5, game.player.slot1.roundsInMag);
        Assert.False(game.crosshair.active);
        Assert.False(game.player.aiming);
    }

    [Fact]
    public void ReloadFillsTheMagFromTheInventoryUpToRoundsPerMag()
    {
        // The inventory holds 50 rounds and the gun 5. Reloading takes 30 - 5 = 25, which leaves
        // 25, so the slot text reads "30  /25".
        var game = PlayerTests.Play("loot 3", "loot 3", "loot 1");
        var gun = game.player.slot1;
        Assert.Contains("log: sound: magOut", Screens(game, "reload", "wait 0.5"));
        Assert.False(gun.mag.activeSelf);
        Assert.True(Object.FindObjectOfType<playerAnimPropsManager>().fakeMagInHand.activeSelf);
        Assert.Same(game.m416, game.player.weapons[0].gunData);
        Assert.True(game.player.weapons[0].mag.activeSelf);
        game.Do("wait 0.4");
        // The single Rigidbody is the dropped mag, and it is gone after 10 s.
        Assert.Single(Object.FindObjectsOfType<Rigidbody>());
        Assert.Contains("log: sound: magIn", game.Do("wait 0.6"));
        Assert.True(gun.mag.activeSelf);
        game.Do("wait 0.4");
        Assert.Equal(30, gun.roundsInMag);
        Assert.Equal("5.56mm 25", Row(game.canvas.inventory.itemsParent, 0));
        Assert.Equal("30  /25", game.canvas.weapon1Img.GetComponentInChildren<Text>().text);
        game.Do("wait 10");
        Assert.Empty(Object.FindObjectsOfType<Rigidbody>());
    }

    [Fact]
    public void ReloadWithoutAmmoLoadsNothing()
    {
        // With no ammo the reload ends within 2 s, and the mag still holds 5.
        var game = PlayerTests.Play("loot 1", "reload", "wait 2");
        Assert.Equal(5, game.player.slot1.roundsInMag);
        Assert.False(game.player.reloading);
    }

    [Fact]
    public void SlotImagesShowTheGunAndRoundsRedWhenEmptyBlankWhenNoGun()
    {
        var game = PlayerTests.Play("loot 3", "loot 1", "wait 0.1");
        // The slot text is "rounds  /inventory rounds". An empty slot has blank text and alpha
        // 0.001, and a mag at 0 turns the image red.
        Assert.Equal("SCAR-LFlat", game.canvas.weapon1Img.sprite.name);
        Assert.Equal("5  /30", game.canvas.weapon1Img.GetComponentInChildren<Text>().text);
        Assert.Equal(1, game.canvas.weapon1Img.color.g);
        Assert.Equal("", game.canvas.weapon2Img.GetComponentInChildren<Text>().text);
        Assert.Equal(0.001f, game.canvas.weapon2Img.color.a);
        game.player.slot1.roundsInMag = 0;
        game.Do("wait 0.1");
        Assert.Equal(Color.red, game.canvas.weapon1Img.color);
    }

    [Fact]
    public void WalkingPlaysFootsteps()
    {
        var screens = Screens(PlayerTests.Play(), "move 0 100", "wait 0.5");
        Assert.Contains("log: FOOTSTEP\nlog: sound: footstep", screens);
        // A component with a single clip, given null, plays that clip.
        var bare = new GameObject("bare").AddComponent<characterAudioManager>();
        bare.footSteps = new[] { new AudioClip { name = "step" } };
        bare.playFootStep(null);
        Assert.Equal("sound: step", Debug.log.Last());
    }

    [Fact]
    public void EventTimersResetTheShotLineAndDestroyTheDecal()
    {
        var game = PlayerTests.Play("loot 1", "aim", "shoot");
        while (game.player.slot1.roundsInMag == 5) game.Do("wait 0.0333");
        game.Do("shootup");
        // The shot line reaches z 300, is reset to 0 within 0.1 s, and the decal is destroyed
        // within 5 s.
        Assert.Equal(300, game.shotLine.GetPosition(1).z);
        game.Do("wait 0.1");
        Assert.Equal(0, game.shotLine.GetPosition(1).z);
        game.Do("wait 5");
        Assert.DoesNotContain(Object.FindObjectsOfType<Transform>(), t => t.name == "bulletHole(Clone)");
    }
}
