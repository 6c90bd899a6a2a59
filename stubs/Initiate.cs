// Stand-in for the scene-fade asset (Initiate.Fade): there is no screen to fade, so it loads the scene.
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Initiate
{
    public static void Fade(string scene, Color col, float multiplier)
    {
        SceneManager.LoadScene(scene);
    }
}
