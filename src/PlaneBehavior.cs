using UnityEngine;

/// <summary>
/// Used for Plane location adjustment. This has been replaced by
/// a similar code in DataCollector.cs
/// Used as an EXAMPLE for the plane maneuvering in space.
/// </summary>
public class PlaneBehavior : MonoBehaviour
{
    public float speed = 2;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 temp = new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"), 0);
        // Moves directly from input in world units per second, with no guidance involved.
        transform.position += temp * speed * Time.deltaTime;
    }
}
