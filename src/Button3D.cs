/*
 * Makes a UI Button on the same object respond to mouse clicks on its 3D collider.
 */
using UnityEngine;
using UnityEngine.UI;

public class Button3D : MonoBehaviour 
{
    Button button;

    void Awake()
    {
        button = GetComponent<Button>();
    }

    void OnMouseUpAsButton()
    {
        // Unity calls OnMouseUpAsButton when the mouse is released over the same collider it was
        // pressed on. The Button's onClick listeners then run as if it were clicked.
        button.onClick.Invoke();
    }
}
