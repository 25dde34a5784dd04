using UnityEngine;

/// <summary>
/// Empty Unity component; Start and Update have no bodies, so attaching it changes nothing.
/// </summary>
public class NewBehaviourScript : MonoBehaviour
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
