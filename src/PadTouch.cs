/*
 * A fill-mode button that, on press, plays a click sound and passes its tileFillMode to the game
 * manager and the UI image. In PAD mode it also ends the current touch, applies a pending pad
 * drag, and sets padClickOn until release, when the UI reselects pad mode.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PadTouch : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

    public GameManager gameManager;
    public GameUImanager gameUIManager;
    public bool tileFillMode = true; //타일 채우기 모드

    public void OnPointerDown(PointerEventData eventData)
    {
        SoundManager.GetInstance.playEFT(SoundManager.GetInstance.eft_BtnClick);

        gameManager.ChangeFillMode(tileFillMode);
        gameUIManager.tileFillImgChange(tileFillMode);

        if (gameManager.controllerType == GameManager.CONTROLLERTYPE.PAD)
        {
            gameManager.TouchEnd();

            // The pad drag is applied only when padDragOn is already set.
            if (gameManager.padDragOn == true)
                gameManager.UsePadDrag();

            gameManager.padClickOn = true;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (gameManager.controllerType == GameManager.CONTROLLERTYPE.PAD)
        {
            gameUIManager.PadModeSelect();
            gameManager.padClickOn = false;
        }
    }
}
