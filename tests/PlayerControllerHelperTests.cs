/*
 * Checks the wall helper against a two-unit cube at the origin. A point off each face must map to
 * a spot just outside that face at the point's own height, with a facing yaw, and the center must
 * yield zero.
 */
using UnityEngine;
using Xunit;

public class PlayerControllerHelperTests
{
    static Transform Wall()
    {
        var wall = new GameObject("wall").transform;
        wall.localScale = new Vector3(2, 2, 2);
        return wall;
    }

    /// <summary>
    /// Each face lies one unit from the center, so a 0.2 gap puts the spot at 1.2. The expected yaw
    /// is 270 on the +x side, 90 on -x, 0 on -z and 180 on +z.
    /// </summary>
    [Theory]
    [InlineData(3, 0, 1.2f, 0, 270)]
    [InlineData(-3, 0, -1.2f, 0, 90)]
    [InlineData(0, -3, 0, -1.2f, 0)]
    [InlineData(0, 3, 0, 1.2f, 180)]
    public void EachSideGivesThePlaceBesideItAndTheTurnThatFacesIt(float x, float z, float nearX, float nearZ, float turn)
    {
        var near = PlayerControllerHelper.playerPositionNearWall(Wall(), new Vector3(x, 0.5f, z), 0.2f);
        Assert.Equal(nearX, near.x, 3);
        Assert.Equal(0.5f, near.y, 3);
        Assert.Equal(nearZ, near.z, 3);
        Assert.Equal(turn, PlayerControllerHelper.getWallRotation(Wall(), new Vector3(x, 0, z)).y, 3);
    }

    [Fact]
    public void APointInsideGivesZero()
    {
        Assert.Equal(0, PlayerControllerHelper.playerPositionNearWall(Wall(), Vector3.zero, 0.2f).magnitude);
        Assert.Equal(0, PlayerControllerHelper.getWallRotation(Wall(), Vector3.zero).magnitude);
    }
}
