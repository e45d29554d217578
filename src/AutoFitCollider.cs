 /*
  * Keeps a box or sphere collider sized to the rectangle of the RectTransform on the same object,
  * in edit mode as well as in play. Start caches the components and picks the collider kind once.
  * Each frame FitSize checks the transform's hasChanged flag, and CalcWH measures the local
  * corners into the shared width, height and center fields. Those values are then written to
  * whichever collider was found, and the flag is cleared so the work repeats only after the next
  * change.
  */
 using UnityEngine;

/// <summary>
/// This will automatically size the collider the same as the image control it is attached to..
/// </summary>
[ExecuteInEditMode]
public class AutoFitCollider : MonoBehaviour
{
    enum ColliderType
    {
        Box,
        Sphere,
        Unknown
    }

    public bool autoFitColliderSize = true;
    private RectTransform rTForm;
    private Collider collider;
    private BoxCollider bCol;
    private SphereCollider sCol;

    private Vector3[] corners;

    [HideInInspector]
    public Vector3 center;
    [HideInInspector]
    public float height = 0;
    [HideInInspector]
    public float width = 0;

    private Vector3 tmp;
    private ColliderType colliderType;

    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
        corners = new Vector3[4];
        rTForm = gameObject.GetComponent<RectTransform>();
        collider = gameObject.GetComponent<Collider>();

        bCol = gameObject.GetComponent<BoxCollider>();
        sCol = gameObject.GetComponent<SphereCollider>();

        // A box collider wins if both kinds exist; the kind is fixed here, so a collider added
        // after Start is not picked up.
        if (bCol)
        {
            colliderType = ColliderType.Box;
        }
        else if (sCol)
        {
            colliderType = ColliderType.Sphere;
        }
        else
        {
            colliderType = ColliderType.Unknown;
        }

        if (autoFitColliderSize) FitSize();
    }

    // Update is called once per frame
    void Update()
    {
        if (autoFitColliderSize) FitSize();
    }

    private void FitSize()
    {
        if (rTForm.hasChanged)
        {
            CalcWH();
            switch (colliderType)
            {
                case ColliderType.Box:
                    ResizeBoxCollider(bCol);
                    break;

                case ColliderType.Sphere:
                    ResizeSphereCollider(sCol);
                    break;

                default:
                    Debug.Log(colliderType);
                    break;
            }

            rTForm.hasChanged = false;
        }
    }

    private void ResizeBoxCollider(BoxCollider bc)
    {
        bc.center = center;
        tmp.x = width;
        tmp.y = height;
        // A rect has no depth, so the box gets a fixed thickness of 1 on z.
        tmp.z = 1;
        bc.size = tmp;
    }

    private void ResizeSphereCollider(SphereCollider sc)
    {
        sc.center = center;
        // The sphere covers the larger side: a 200 by 100 rect gives radius 100.
        sc.radius = (height > width ? height : width) * 0.5f;
    }

    private void CalcWH()
    {
        rTForm.GetLocalCorners(corners);

        // GetLocalCorners fills bottom-left, top-left, top-right, bottom-right, so corners 0 to 1
        // span the height and 0 to 3 span the width.
        height = (corners[0] - corners[1]).magnitude;
        width = (corners[0] - corners[3]).magnitude;

        // Shifts the center from the pivot to the middle of the rect: pivot x 0 with width 200
        // gives x +100, and pivot 0.5 gives 0.
        tmp.x = -(rTForm.pivot.x - 0.5f) * width;
        tmp.y = -(rTForm.pivot.y - 0.5f) * height;
        tmp.z = 0;

        center = tmp;
    }
}
