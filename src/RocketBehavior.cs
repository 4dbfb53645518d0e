using UnityEngine;

/// <summary>
/// Temporary rocket behavior. Not used as all the logic is implemented
/// in DataCollector.
/// This was used for testing whether the values one received matched
/// to the calculator.
/// </summary>
public class RocketBehavior : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
