/*
 * Gives the scene a slowly shifting colour backdrop. Start picks a random muted camera colour and
 * a near-white translucent gradient tint. An endless coroutine then tweens both to fresh random
 * colours in parallel, and Update keeps the gradient sprite turning around the world origin.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class Background : MonoBehaviour {
    [SerializeField]
    private Camera m_Camera = null;

    [SerializeField]
    private SpriteRenderer m_Gradient = null;

    private void Start() {
        m_Camera.backgroundColor = Color.HSVToRGB(Random.Range(0F, 1F), 0.3F, 0.8F);
        var gradientColor = Color.HSVToRGB(Random.Range(0F, 1F), 0.02F, 1F);
        // Alpha 0.7 keeps the gradient partly see-through over the camera colour, and every cycle
        // reuses the same value.
        gradientColor.a = 0.7F;
        m_Gradient.color = gradientColor;

        StartCoroutine(changeColorCycle());
    }

    private IEnumerator changeColorCycle() {
        while (true) {
            var cameraBackgroundColor = Color.HSVToRGB(Random.Range(0F, 1F), 0.3F, 0.8F);
            var gradientColor = Color.HSVToRGB(Random.Range(0F, 1F), 0.02F, 1F);
            gradientColor.a = 0.7F;

            var sequence = DOTween.Sequence();
            sequence.Append(
                DOTween.To(
                    () => m_Camera.backgroundColor,
                    x => m_Camera.backgroundColor = x,
                    cameraBackgroundColor,
                    25F));
            // Join runs the gradient tween alongside the camera tween, so both colours change over
            // the same 25 s.
            sequence.Join(
                DOTween.To(
                    () => m_Gradient.color,
                    x => m_Gradient.color = x,
                    gradientColor,
                    25F));

            // Waiting just past the 25 s tween length lets each sequence reach its end before the
            // next one is built.
            yield return new WaitForSeconds(25.01F);
        }
    }

    private void Update() {
        // Turns about the Z axis at 5 degrees per second, independent of frame rate through
        // deltaTime.
        m_Gradient.transform.RotateAround(Vector3.zero, new Vector3(0, 0, 1), 5 * Time.deltaTime);
    }
}
