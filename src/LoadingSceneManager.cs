using UnityEngine.SceneManagement;

// Scene changes go through here.
public static class LoadingSceneManager
{
    public static void LoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }
}
