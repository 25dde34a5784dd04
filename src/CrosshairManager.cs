using UnityEngine;

/// <summary>
/// Hides the OS cursor and draws a texture centred on the mouse position.
/// </summary>
public class CrosshairManager : MonoBehaviour
{
    public Texture2D crosshairTexture; // 크로스헤어 이미지
    public Vector2 crosshairSize = new Vector2(50, 50); // 크로스헤어 크기

    void Start()
    {
        Cursor.visible = false; // 기본 마우스 커서 숨기기
        Cursor.lockState = CursorLockMode.Confined; // 커서를 창 내부에서만 움직이도록 설정
    }

    void OnGUI()
    {
        if (crosshairTexture != null)
        {
            Vector2 mousePosition = Event.current.mousePosition; // 마우스 현재 위치 가져오기
            // Rectangle is offset by half the size so the texture's centre sits on the cursor; GUI
            // coordinates start at the top left.
            GUI.DrawTexture(new Rect(mousePosition.x - crosshairSize.x / 2, mousePosition.y - crosshairSize.y / 2, crosshairSize.x, crosshairSize.y), crosshairTexture);
        }
    }
}
