using UnityEngine;

/// <summary>
/// Has empty Start and Update, so attaching it changes nothing.
/// </summary>
public class NewBehaviourScript4 : MonoBehaviour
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
