using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds per-zone image sets; Start and Update do nothing.
/// </summary>
public class StagePanelAniPlay : MonoBehaviour
{
    public Image[] jungleMainImageSet;
    public Image[] islandMainImageSet;
    public Image[] southpoleMainImageSet;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
