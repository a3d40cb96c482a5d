using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The board that items are dragged on; its BoxCollider is the board. It keeps the non-stackable
/// items so that nothing is dropped onto them.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class TouchBackground : MonoBehaviour
{
    private static TouchBackground _instance;

    private List<Draggable> nonStackables = new List<Draggable>();
    private BoxCollider board;

    /// <summary>
    /// The sorting layer of a held item.
    /// </summary>
    public static int TopLayer { get { return SortingLayer.NameToID("Top"); } }

    void Awake()
    {
        _instance = this;
        board = GetComponent<BoxCollider>();
    }

    public static void AddNonStackable(Draggable item)
    {
        _instance.nonStackables.Add(item);
    }

    public static void RemoveNonStackable(Draggable item)
    {
        _instance.nonStackables.Remove(item);
    }

    /// <summary>
    /// The touch point in the world at depth z.
    /// </summary>
    public static Vector3 WorldPoint(float z)
    {
        Camera cam = Camera.main;
        return cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, z - cam.transform.position.z));
    }

    public static Vector3 ClosestMovableCanStack(Draggable item, Vector3 pos, float rebounce)
    {
        return OnBoard(item, pos, rebounce);
    }

    /// <summary>
    /// The nearest spot on the board that keeps the item's collider clear of every other
    /// non-stackable item; the spots tried are the drop point and those just beside each of them.
    /// </summary>
    public static Vector3 ClosestMovableNonStack(Draggable item, Vector3 pos, float rebounce)
    {
        Vector3 spot = OnBoard(item, pos, rebounce);
        Bounds own = item.collider.bounds;
        Vector3 offset = own.center - item.transform.position;
        Vector3 ext = own.extents;
        Vector3 c = spot + offset;
        List<Vector3> centers = new List<Vector3> { c };
        foreach (Draggable other in _instance.nonStackables)
        {
            if (other == item)
            {
                continue;
            }
            Bounds b = other.collider.bounds;
            centers.Add(new Vector3(b.min.x - ext.x, c.y, c.z));
            centers.Add(new Vector3(b.max.x + ext.x, c.y, c.z));
            centers.Add(new Vector3(c.x, b.min.y - ext.y, c.z));
            centers.Add(new Vector3(c.x, b.max.y + ext.y, c.z));
        }
        Vector3 best = spot;
        float bestDistance = float.MaxValue;
        foreach (Vector3 center in centers)
        {
            float distance = (center - offset - spot).sqrMagnitude;
            if (distance < bestDistance && Inside(center) && Clear(item, center, ext))
            {
                best = center - offset;
                bestDistance = distance;
            }
        }
        return best;
    }

    /// <summary>
    /// A drop off the board tells the item, and the spot comes back onto the board, rebounce units
    /// in from its edges.
    /// </summary>
    static Vector3 OnBoard(Draggable item, Vector3 pos, float rebounce)
    {
        if (Inside(pos))
        {
            return pos;
        }
        item.OutOfBoundTrigger();
        Bounds b = _instance.board.bounds;
        float x = Mathf.Clamp(pos.x, Mathf.Min(b.min.x + rebounce, b.center.x), Mathf.Max(b.max.x - rebounce, b.center.x));
        float y = Mathf.Clamp(pos.y, Mathf.Min(b.min.y + rebounce, b.center.y), Mathf.Max(b.max.y - rebounce, b.center.y));
        return new Vector3(x, y, pos.z);
    }

    static bool Inside(Vector3 p)
    {
        Bounds b = _instance.board.bounds;
        return p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y;
    }

    static bool Clear(Draggable item, Vector3 center, Vector3 ext)
    {
        foreach (Draggable other in _instance.nonStackables)
        {
            Bounds b = other.collider.bounds;
            // Touching edges do not overlap.
            if (other != item && center.x + ext.x > b.min.x + 1e-4f && center.x - ext.x < b.max.x - 1e-4f
                && center.y + ext.y > b.min.y + 1e-4f && center.y - ext.y < b.max.y - 1e-4f)
            {
                return false;
            }
        }
        return true;
    }
}
