using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine. UI;

/// <summary>
/// Lobby scene controller: pressing Q loads Scene_Stage001.
/// </summary>
public class s_Manager_Lobby : MonoBehaviour
{
    KeyCode v_Start_Button;
    
    // Start is called before the first frame update
    void Start()
    {
        v_Start_Button = KeyCode.Q;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(v_Start_Button))
        {
            // The scene name must be added to build settings or LoadScene fails.
            Changescenes = "Scene_Stage001";
            SceneManager.LoadScene(Changescenes);
        }
    }

    string Changescenes = "";
    
}
