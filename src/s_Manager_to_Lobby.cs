/*
 * Loads the scene named Lobby on the frame Q is first pressed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine. UI;

public class s_Manager_to_Lobby : MonoBehaviour
{
    KeyCode v_Start_Button;
    
    void Start()
    {
        v_Start_Button = KeyCode.Q;
    }

    // Update is called once per frame
    void Update()
    {
        // GetKeyDown is true only on the press frame, so holding Q triggers one load.
        if (Input.GetKeyDown(v_Start_Button))
        {
            Changescenes = "Lobby";
            SceneManager.LoadScene(Changescenes);
        }
    }

    string Changescenes = "";
}
