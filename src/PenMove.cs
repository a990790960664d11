/*
 * Lets the player drag a pen object across the screen. The pen keeps the grab offset taken at
 * press. It is clamped to the screen-space rectangle between minPos and maxPos. When the drag
 * ends, it snaps to the screen position of the last object in the game manager's drag list.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PenMove : MonoBehaviour, IPointerDownHandler, IDragHandler, IEndDragHandler {

    public GameManager gameManager;

    /// <summary>
    /// The gap between the pointer and this handle at press, subtracted while dragging so the pen
    /// does not jump onto the pointer.
    /// </summary>
    Vector2 offSet = Vector2.zero;

    public GameObject penObj;
    public Transform minPos;
    public Transform maxPos;

    Vector2 beforePos = Vector2.zero;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            offSet = Input.mousePosition - this.gameObject.transform.position;
        }
        else if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            offSet = Input.GetTouch(0).position - (Vector2)this.gameObject.transform.position;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 inputPos = Vector2.zero;

        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            inputPos = Input.mousePosition;
        }
        else if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            inputPos = Input.GetTouch(0).position;
        }

        // Handle at (100,100), pen at (100,150), press at (110,100) gives offSet (10,0). Dragging
        // to (210,100) yields (210,150) - (10,0) = (200,150), so the pen follows the pointer's
        // 100-pixel move.
        Vector2 newPos = inputPos + ((Vector2)penObj.transform.position - (Vector2)this.gameObject.transform.position);
        newPos = newPos - offSet;

        Vector2 minScreenPoint = Camera.main.WorldToScreenPoint(minPos.position);
        Vector2 maxScreenPoint = Camera.main.WorldToScreenPoint(maxPos.position);

        // Each axis is clamped on its own. The result is a valid box only if minPos projects below
        // and left of maxPos on screen.
        if (newPos.x <= minScreenPoint.x)
        {
            newPos = new Vector2(minScreenPoint.x, newPos.y);
        }
        else if (newPos.x >= maxScreenPoint.x)
        {
            newPos = new Vector2(maxScreenPoint.x, newPos.y);
        }

        if (newPos.y <= minScreenPoint.y)
        {
            newPos = new Vector2(newPos.x, minScreenPoint.y);
        }
        else if (newPos.y >= maxScreenPoint.y)
        {
            newPos = new Vector2(newPos.x, maxScreenPoint.y);
        }

        penObj.transform.position = newPos;
        beforePos = penObj.transform.position;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (gameManager.dragList == null) //드래그 중이 아니면 없다
            return;

        // Only the last entry counts, converted from world to screen space because the pen is
        // positioned in screen pixels.
        Vector2 endPos = gameManager.dragList[gameManager.dragList.Count - 1].transform.position; //마지막 좌표값 
        Vector2 screenEndPos = Camera.main.WorldToScreenPoint(endPos);
        penObj.transform.position = screenEndPos;
        offSet = Vector2.zero;
    }
}
