using UnityEngine;

/// <summary>
/// The three map intros: each a manager whose Animators (shake, fade, five panels) are filled as
/// children named after their fields; the panel shown only at the end starts inactive.
/// </summary>
static class IntroScenes
{
    public static void BuildJungle()
    {
        Build<IntroManager>().scene5Ani.gameObject.SetActive(false);
    }

    public static void BuildIsland()
    {
        Build<IslandIntroManager>().scene4Ani.gameObject.SetActive(false);
    }

    public static void BuildSouthpole()
    {
        Build<SouthpoleIntroManager>().scene4Ani.gameObject.SetActive(false);
    }

    static T Build<T>() where T : MonoBehaviour
    {
        Kit.TotalManager();
        Kit.Camera();
        T manager = Kit.Canvas("Canvas").gameObject.AddComponent<T>();
        Kit.Fill(manager);
        return manager;
    }
}
