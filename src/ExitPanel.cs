/*
 * Panel that can quit the app: enabling it registers ClosePanel as the shared pupUpDelegate, turns
 * Admob off and a native ad on; ClosePanel reverses each step and hides the panel.
 */
using UnityEngine;

public class ExitPanel : MonoBehaviour
{
    

    void OnEnable()
    {
        Singleton<DataBase>.GetInstance.pupUpDelegate = ClosePanel;
        Singleton<GPGSMng>.GetInstance.AdmobOff();
        Singleton<GPGSMng>.GetInstance.NativeAdOn();
    }
    public void ClosePanel()
    {
        Singleton<DataBase>.GetInstance.pupUpDelegate = null;
        Singleton<GPGSMng>.GetInstance.AdmobOn();
        Singleton<GPGSMng>.GetInstance.NativeAdOff();
        gameObject.SetActive(false);
    }
    public void ExitGame()
    {
        Application.Quit();
    }
}
