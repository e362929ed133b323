/*
 * Drives a client or dedicated-server Game with typed command lines and checks the resulting
 * transforms, animator states, cameras and crosshair. Every test builds a fresh Game. Most tests
 * use Play, which connects a client to the loopback address and then runs each line in order. Each
 * test reads its outcome only after a "wait" has advanced the simulation.
 */
using Cinemachine;
using Mirror;
using UnityEngine;
using Xunit;

// joining, the dedicated server, moving, looking, jumping, crouching, wall climbing, aiming and the crosshair, through the example's scene and typed lines
public class PlayerTests
{
    /// <summary>
    /// Lines run one after another, so a "wait" only covers the input already given before it.
    /// </summary>
    public static Game Play(params string[] lines)
    {
        var game = new Game("client", "127.0.0.1");
        foreach (var line in lines) game.Do(line);
        return game;
    }

    /// <summary>
    /// Yaw in degrees measured from +z toward +x. Tests call it on a position that started at the
    /// origin, so it yields the walk direction.
    /// </summary>
    static float Heading(Vector3 move) => Mathf.Atan2(move.x, move.z) * Mathf.Rad2Deg;

    [Fact]
    public void ClientConnectsFindsTheLocalPlayerAndNamesIt()
    {
        var game = Play();
        Assert.Equal("127.0.0.1", game.network.networkAddress);
        Assert.Single(NetworkServer.connections);
        Assert.Same(game.player, game.canvas.player);
        Assert.Equal("Player 1", game.player.p_name);
        // With the client and server in one process, the debug text is expected to show a round
        // trip of 0 ms.
        Assert.Equal("0 ms", game.canvas.debugTxt.text);
    }

    [Fact]
    public void DedicatedServerLogsItsVersionAndHidesRenderersEveryTenSeconds()
    {
        // A null address starts the dedicated server instead of a client.
        var game = new Game("server", null);
        Assert.Contains("Version:1.0", Debug.log);
        Assert.Equal(30, Application.targetFrameRate);
        Assert.False(game.player.GetComponentInChildren<playerInteractorer>().enabled);
        Assert.Null(game.canvas.player);
        // The renderers are still on at 9.9 s and must be off once the total reaches 10 s.
        game.Do("wait 9.9");
        Assert.All(Object.FindObjectsOfType<MeshRenderer>(), r => Assert.True(r.enabled));
        game.Do("wait 0.1");
        Assert.All(Object.FindObjectsOfType<MeshRenderer>(), r => Assert.False(r.enabled));
    }

    [Fact]
    public void JoystickWalksAtSpeedAndSlowerWhenCrouchedOrAiming()
    {
        var game = Play("move 0 100", "wait 1");
        // Full stick for one second is expected to cover about 6 units forward along z.
        Assert.Equal(6, game.player.transform.position.z, 1);
        Assert.True(game.player.anim.GetCurrentAnimatorStateInfo(0).IsName("Walk"));
        game.Do("release");
        var stopped = game.player.transform.position;
        game.Do("wait 1");
        // After release the player must not drift, so the position is compared exactly.
        Assert.Equal(stopped, game.player.transform.position);
        foreach (var slower in new[] { "crouch", "aim" })
        {
            game.Do(slower);
            game.Do("wait 0.1");
            var from = game.player.transform.position.z;
            game.Do("move 0 100");
            game.Do("wait 1");
            game.Do("release");
            // Crouching or aiming cuts a second of full stick to about 3.1 units. The second
            // command in each loop toggles the mode back off before the next pass.
            Assert.Equal(3.1f, game.player.transform.position.z - from, 1);
            game.Do(slower);
        }
    }

    [Fact]
    public void KeyboardAxisWalksWithoutTheJoystick()
    {
        var game = Play("axis Vertical 1", "wait 1");
        Assert.Equal(6, game.player.transform.position.z, 1);
    }

    [Fact]
    public void CameraJoystickTurnsTheCameraAndTheNextWalk()
    {
        var game = Play("look 80 0");
        // A stick input of 80 is expected to set the camera's x axis to 800.
        Assert.Equal(800, game.normalCam.m_XAxis.Value, 1);
        game.Do("wait 0.1");
        Assert.Equal(80, Camera.main.transform.eulerAngles.y, 1);
        game.Do("move 0 100");
        game.Do("wait 1");
        // The next walk must follow the camera's new 80 degree yaw, both in travel direction and
        // in the body's facing.
        Assert.Equal(80, Heading(game.player.transform.position), 0);
        Assert.Equal(80, game.player.transform.eulerAngles.y, 0);
    }

    [Fact]
    public void JumpLiftsThePlayerAndGravityLandsIt()
    {
        foreach (var jump in new[] { "jump", "key Space down" })
        {
            var game = Play(jump, "wait 0.3");
            Assert.True(game.player.transform.position.y > 1);
            Assert.False(game.player.controller.isGrounded);
            game.Do("key Space up");
            game.Do("wait 3");
            // Landing is expected to leave y at exactly zero, with no tolerance.
            Assert.Equal(0, game.player.transform.position.y);
            Assert.True(game.player.controller.isGrounded);
        }
    }

    [Fact]
    public void CrouchLowersBothCameraPointsAndJumpOnlyStandsUp()
    {
        var game = Play("crouch", "wait 0.1");
        Assert.Equal(1.1f, game.player.normalCamFollow.localPosition.y, 3);
        Assert.Equal(1.1f, game.player.aimCamFollow.localPosition.y, 3);
        game.Do("jump");
        game.Do("wait 0.3");
        Assert.Equal(0, game.player.transform.position.y);
        // The jump is expected only to clear the crouch: the player stays on the ground and both
        // camera points return to 1.6.
        Assert.False(game.Private("crouched"));
        Assert.Equal(1.6f, game.player.normalCamFollow.localPosition.y, 3);
    }

    [Fact]
    public void JumpFacingAWallClimbsIt()
    {
        // Turning left for 1.5 s and then jumping is expected to snap the player beside a wall at
        // x -1.55, facing 270.
        var game = Play("look -9 0", "wait 1.5", "jump", "wait 0.1");
        Assert.Equal(new Vector3(-1.55f, 0.2f, 0).ToString(), game.player.transform.position.ToString());
        Assert.Equal(270, game.player.transform.eulerAngles.y, 0);
        Assert.True(game.player.anim.GetCurrentAnimatorStateInfo(0).IsName("WallClimb"));
        Assert.Same(game.player.rootMotionCamFollow, game.normalCam.Follow);
        Assert.False(game.player.controller.enabled);
        // The hips position is sampled 0.1 s into the climb. Once the climb ends, the player's x
        // must match it.
        var hips = game.player.hips.position;
        game.Do("wait 1.1");
        Assert.True(game.player.anim.GetCurrentAnimatorStateInfo(0).IsName("Idle"));
        Assert.Same(game.player.normalCamFollow, game.normalCam.Follow);
        Assert.True(game.player.controller.enabled);
        Assert.Equal(hips.x, game.player.transform.position.x, 3);
    }

    [Fact]
    public void AimSwitchesCamerasShowsTheCrosshairAndFallingEndsIt()
    {
        // Looking first gives the normal camera a nonzero x axis, so the aim camera's copy of that
        // value is actually tested.
        var game = Play("look 10 0", "aim", "wait 1");
        Assert.True(game.aimCam.enabled);
        Assert.False(game.normalCam.enabled);
        Assert.Equal(game.normalCam.m_XAxis.Value, game.aimCam.m_XAxis.Value);
        Assert.Equal(1, game.player.anim.GetLayerWeight(1));
        Assert.Equal(1, game.crosshair.up.GetComponent<UnityEngine.UI.Image>().color.a, 2);
        game.Do("aim");
        Assert.True(game.normalCam.enabled);
        Assert.False(game.player.aiming);
        // Aim is switched back on so that the jump can be seen ending it.
        game.Do("aim");
        game.Do("jump");
        game.Do("wait 0.1");
        Assert.False(game.player.aiming);
        Assert.False(game.aimCam.enabled);
    }

    [Fact]
    public void CrosshairSpreadsWhileWalkingAndSettles()
    {
        var game = Play("move 0 100", "wait 0.5");
        // Walking spreads the crosshair past 80. One second after release it settles back to 30.
        Assert.True(game.crosshair.curSpace > 80);
        game.Do("release");
        game.Do("wait 1");
        Assert.Equal(30, game.crosshair.curSpace, 0);
    }
}
