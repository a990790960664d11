/*
 * Keeps one object named TotalManager across scene loads; any later copy finds it by that name and
 * destroys itself.
 */
using UnityEngine;

public class DontDestroyObj : MonoBehaviour
{
    private void Awake()
    {
        if(GameObject.Find("TotalManager") != null)
        {
            Destroy(gameObject);
        }
        else
        {
            gameObject.name = "TotalManager";
            DontDestroyOnLoad(gameObject);
        }
     
    }
}
