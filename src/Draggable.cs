/*
 * Moves an object in response to OnPress and OnDrag messages: while held it is drawn on
 * TouchBackground's top sorting layer and follows the touch point at a capped speed, and on
 * release it snaps to a spot chosen by TouchBackground. Non-stackable instances stay registered
 * with TouchBackground from Start until destroyed. Out-of-bounds notices are only flagged and are
 * raised to listeners in the next Update.
 */
using UnityEngine;

public class Draggable : MBehaviour
{
    public Collider collider;

    private Vector3 destination;
    private bool dragged;
    private bool pickedUp;
    public bool NonStackable;
    public bool CanDropOnNonStackable;
    public float MaxSpeed = 1f;
    public float Rebounce = 3f;

    public SpriteRenderer[] sprites = new SpriteRenderer[0];
    int oriLayer;

    public bool isDragged { get { return pickedUp; } }

    bool OoBoundTriggered;
    GenericTrigger trigger;

    /// <summary>
    /// Builds the layer name by prefixing "s", e.g. layer 3 gives "s3"; that sorting layer name
    /// must exist.
    /// </summary>
    public void InitLayer(int layer)
    {
        foreach (SpriteRenderer s in sprites)
            s.sortingLayerName = 's' + layer.ToString();
    }

    void Awake()
    {
        // Only stackable objects record their layer, since only they restore it on release.
        if (!NonStackable && sprites.Length > 0)
            oriLayer = sprites[0].sortingLayerID;
    }

    void Start()
    {
        if (NonStackable)
        {
            TouchBackground.AddNonStackable(this);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (dragged)
        {
            // Steps at most MaxSpeed times deltaTime toward the target; e.g. MaxSpeed 1 at 60 fps
            // moves about 0.017 units per frame.
            transform.position += Vector3.ClampMagnitude(destination - transform.position, MaxSpeed * Time.deltaTime);
        }
        if (OoBoundTriggered)
        {
            // Cleared before the call, so a notice raised inside a listener fires next frame
            // instead of being lost.
            OoBoundTriggered = false;
            if (trigger != null)
                trigger();
        }
    }

    public void AddListener(GenericTrigger listener)
    {
        trigger += listener;
    }

    public void RemoveListener(GenericTrigger listener)
    {
        trigger -= listener;
    }

    void OnPress(bool pressed)
    {
        if (!pressed)
        {
            dragged = false;
            pickedUp = false;
            if (!NonStackable)
            {
                foreach (SpriteRenderer s in sprites)
                    s.sortingLayerID = oriLayer;
            }
            // Snapping changes only x and y; the current depth is kept.
            Vector3 closestSpot = CanDropOnNonStackable ? TouchBackground.ClosestMovableCanStack(this, transform.position, Rebounce) : TouchBackground.ClosestMovableNonStack(this, transform.position, Rebounce);
            transform.position = new Vector3(closestSpot.x, closestSpot.y, transform.position.z);
        }
        else
        {
            pickedUp = true;
            foreach (SpriteRenderer s in sprites)
                s.sortingLayerID = TouchBackground.TopLayer;
        }
    }

    void OnDrag(Vector2 delta)
    {
        // The target is read from TouchBackground at the object's own depth; the delta argument is
        // not used.
        destination = TouchBackground.WorldPoint(transform.position.z);
        dragged = true;
    }

    public void OutOfBoundTrigger()
    {
        OoBoundTriggered = true;
    }

    void OnDestroy()
    {
        if (NonStackable)
        {
            TouchBackground.RemoveNonStackable(this);
        }
    }
}
