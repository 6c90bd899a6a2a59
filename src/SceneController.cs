/*
 * Scene changes clear ActionController subscriptions and re-subscribe the analytics instance when
 * it exists. Loading by name fades over white for 2; loading by index is immediate.
 */
using System;
using UnityEngine.SceneManagement;

public static class SceneController
{
    public static void LoadScene(string sceneName)
    {
        ActionController.Clear();
        if (GoogleAnalytics.Instance != null)
            GoogleAnalytics.Instance.Subscribe();
        Initiate.Fade(sceneName, UnityEngine.Color.white, 2);
    }

    public static void LoadScene(int sceneIndex)
    {
        ActionController.Clear();
        if (GoogleAnalytics.Instance != null)
            GoogleAnalytics.Instance.Subscribe();
        SceneManager.LoadScene(sceneIndex);
    }

    public static void RestartScene()
    {
        // Reloads the active scene by name, so it uses the fade.
        LoadScene(GetActiveScene().name);
    }

    public static Scene GetActiveScene()
    {
        return SceneManager.GetActiveScene();
    }
}
