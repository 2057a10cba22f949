using UnityEngine.SceneManagement;

public class CustomSceneManager : MonoSingleton<CustomSceneManager>
{
    /// <summary>
    /// Loads the scene named like the value.
    /// </summary>
    public void StartScene(E_Scene scene)
    {
        SceneManager.LoadScene(scene.ToString());
    }
}
