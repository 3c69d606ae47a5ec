using UnityEngine;

public enum Layer : int
{
    Default = 0,
    TransparentFX = 1,
    IgnoreRaycast = 2,
    Water = 4,
    UI = 5,
    Player = 8,
    Block = 9
}

public enum SortingLayer : int
{
    Default = 0
}

public class Block : MonoBehaviour
{
    private const float SNAP_INTERVAL = 1f;

    /// <summary>
    /// Runs in the editor while the block is selected, so it snaps as it is moved or resized.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        transform.localScale = transform.localScale.RoundedToInterval(SNAP_INTERVAL);

        Vector3 position = transform.localPosition;
        // The scale has already been rounded to whole units. An odd size snaps to half units
        // between the whole ones and an even size to whole units, so the faces land on the grid.
        position.x = ((SNAP_INTERVAL * transform.localScale.x) % 2) != 0 ? (position.x - 0.5f).RoundToNearest(SNAP_INTERVAL) + 0.5f : position.x.RoundToNearest(SNAP_INTERVAL);
        position.y = ((SNAP_INTERVAL * transform.localScale.y) % 2) != 0 ? (position.y - 0.5f).RoundToNearest(SNAP_INTERVAL) + 0.5f : position.y.RoundToNearest(SNAP_INTERVAL);
        position.z = ((SNAP_INTERVAL * transform.localScale.z) % 2) != 0 ? (position.z - 0.5f).RoundToNearest(SNAP_INTERVAL) + 0.5f : position.z.RoundToNearest(SNAP_INTERVAL);
        transform.localPosition = position;
    }
}
