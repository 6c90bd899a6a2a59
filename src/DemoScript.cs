/*
 * Exposes GoFade, which passes the inspector-set scene name, color and 1.0f to Initiate.Fade.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DemoScript : MonoBehaviour {

    public string scene;
    public Color loadToColor = Color.white;

    public void GoFade()
    {
        Initiate.Fade(scene, loadToColor, 1.0f);
    }

}
