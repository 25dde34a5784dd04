using UnityEngine;
using UnityEngine.SceneManagement; 		// 씬 전환
using UnityEngine. UI;

/// <summary>
/// Empty component; attaching it has no effect.
/// </summary>
public class s_PC_A : MonoBehaviour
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
