/*
 * Works out how a player should face and where they should stand against a wall. The wall is
 * treated as an axis-aligned box centred on its position, with localScale as its size, and
 * rotation is ignored. Both methods test the sides in the same order (+x, -x, -z, +z) and the
 * first match wins, so a player past a corner counts as being on an x side.
 */
using UnityEngine;

public static class PlayerControllerHelper
{
    public static Vector3  getWallRotation(Transform wall, Vector3 playerPos)
    {
        // The yaw added to the wall's angles depends on the side: +x adds 270, -x adds 90, -z adds
        // 0 and +z adds 180. For example, a wall at x=0 with scale x=2 has a +x face at 1, so a
        // player at x=1.5 gets +270.
        if (playerPos.x > wall.transform.position.x + wall.transform.localScale.x/2)
            return wall.eulerAngles + new Vector3(0f, 270f, 0f);
        else if (playerPos.x < wall.transform.position.x - wall.transform.localScale.x / 2)
            return wall.eulerAngles + new Vector3(0f, 90f, 0f);
        else if (playerPos.z < wall.transform.position.z- wall.transform.localScale.z / 2)
            return wall.eulerAngles + Vector3.zero;
        else if (playerPos.z > wall.transform.position.z + wall.transform.localScale.z / 2)
            return wall.eulerAngles + new Vector3(0f, 180f, 0f);
        // Reached only when the player is inside the wall footprint on both x and z.
        Debug.Log("No results found");
        Debug.Log(playerPos);
        Debug.Log(wall.position);
        Debug.Log(wall.localScale);
        return Vector3.zero;
    }
    public static Vector3 playerPositionNearWall(Transform wall, Vector3 playerPos, float offset)
    {
        // The player's coordinate on the matched axis snaps to the wall face plus offset outward,
        // and the other coordinates are kept. For example, a wall at x=0 with scale 2 and offset
        // 0.5 puts a player at x=3 at x=1.5.
        if (playerPos.x > wall.transform.position.x + wall.transform.localScale.x / 2)
            return new Vector3(wall.transform.position.x + wall.transform.localScale.x / 2+offset, playerPos.y, playerPos.z);
        else if (playerPos.x < wall.transform.position.x - wall.transform.localScale.x / 2)
            return new Vector3(wall.transform.position.x - wall.transform.localScale.x / 2-offset, playerPos.y, playerPos.z);
        else if (playerPos.z < wall.transform.position.z - wall.transform.localScale.z / 2)
            return new Vector3(playerPos.x, playerPos.y, wall.transform.position.z - wall.transform.localScale.z / 2-offset);
        else if (playerPos.z > wall.transform.position.z + wall.transform.localScale.z / 2)
            return new Vector3(playerPos.x, playerPos.y, wall.transform.position.z + wall.transform.localScale.z / 2+offset);
        Debug.Log("No results found");
        Debug.Log(playerPos);
        Debug.Log(wall.position);
        Debug.Log(wall.localScale);
        // This falls back to the world origin after logging.
        return Vector3.zero;
    }
}
