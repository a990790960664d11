/*
 * An on-screen direction button that works only while the game manager's controller type is PAD.
 * Pressing it, or entering it while the mouse button or a touch is held, starts movement in this
 * button's direction. Leaving it or releasing it stops movement. Each change also swaps the button
 * image between its pressed and released sprite. Both sprite arrays are indexed by (int)dir - 1,
 * so direction values start at 1 and each array needs one sprite per direction.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PadController : MonoBehaviour, IPointerExitHandler, IPointerEnterHandler, IPointerDownHandler, IPointerUpHandler {

    public Image myImage;
    public GameManager gameManager;

    public GameManager.DIRECTION dir;

    public Sprite[] touchOnSprSet;
    public Sprite[] touchOffSprSet;

    //마우스, 터치 입력 시작
    public void OnPointerDown(PointerEventData eventData)
    {
        if (gameManager.controllerType == GameManager.CONTROLLERTYPE.PAD)
        {
            gameManager.StartPadMove(dir);
            // A direction whose value is 1 uses element 0 of the pressed sprite set.
            myImage.sprite = touchOnSprSet[(int)dir - 1];
        }
    }

    //패드 범위내에 들어왔을 경우
    public void OnPointerEnter(PointerEventData eventData)
    {
        // Entering reacts differently per platform, and on any platform other than the Windows
        // editor, Android or iPhone it changes nothing.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            // In the editor a drag counts only while the left mouse button is held, so sliding
            // onto the button with the button down starts movement.
            if (gameManager.controllerType == GameManager.CONTROLLERTYPE.PAD && Input.GetMouseButton(0))
            {
                gameManager.StartPadMove(dir);
                myImage.sprite = touchOnSprSet[(int)dir - 1];
            }
            else
            {
                myImage.sprite = touchOffSprSet[(int)dir - 1];
            }
        }
        else if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (gameManager.controllerType == GameManager.CONTROLLERTYPE.PAD && Input.touchCount > 0)
            {
                // Movement is stopped before restarting, so a finger sliding from one direction
                // button onto another switches direction. The released sprite set here is replaced
                // in the same call, so only the pressed sprite shows.
                gameManager.StopPadMove();
                myImage.sprite = touchOffSprSet[(int)dir - 1];

                gameManager.StartPadMove(dir);
                myImage.sprite = touchOnSprSet[(int)dir - 1];
            }
            else
            {
                myImage.sprite = touchOffSprSet[(int)dir - 1];
            }
        }
    }

    //패드 범위 밖으로 나갔을 경우
    public void OnPointerExit(PointerEventData eventData)
    {
        if (gameManager.controllerType == GameManager.CONTROLLERTYPE.PAD)
        {
            // Exit stops movement even if this button was never pressed.
            gameManager.StopPadMove();
            myImage.sprite = touchOffSprSet[(int)dir - 1];
        }
    }
    //마우스, 터치 입력이 끝났을 경우
    public void OnPointerUp(PointerEventData eventData)
    {
        if (gameManager.controllerType == GameManager.CONTROLLERTYPE.PAD)
        {
            gameManager.StopPadMove();
            myImage.sprite = touchOffSprSet[(int)dir - 1];
        }
    }
}
