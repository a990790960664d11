/*
 * Pressing this element switches the game manager to pen dragging.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PenDrag : MonoBehaviour, IPointerDownHandler {

    public GameManager gameManager;

    public void OnPointerDown(PointerEventData eventData)
    {
        gameManager.UsePenDrag();
    }
}
