/*
 * Pulses a sibling marker's fill colour between color0 and color1. A timer moves back and forth
 * between 0 and tweenTime, and every frame the eased blend is written into the marker's color
 * field.
 */
using UnityEngine;

public class GameUnitWarningIndicatorTween : MonoBehaviour {

    GameUnitWarningIndicatorBase indicator;
    public Color color0, color1;
    float tweenTimer;
    public float tweenTime = 0.5f;
    bool tweenFlag = true;

    void Start() {
        indicator = GetComponent<GameUnitWarningIndicatorBase>();
    }

    void OnDestroy() {
        indicator = null;
    }

    void Update() {
        if (indicator == null) {
            return;
        }

        tweenTimer += (tweenFlag ? 1 : -1) * Time.deltaTime;
        if (tweenFlag && tweenTimer > tweenTime) {
            tweenFlag = false;
            tweenTimer = tweenTime;
        } else if (!tweenFlag && tweenTimer < 0) {
            tweenFlag = true;
            tweenTimer = 0;
        }

        // Squaring eases the blend: with tweenTime 0.5 and the timer at 0.25, k is 0.25, a quarter
        // of the way to color1.
        float k = tweenTimer / tweenTime;
        k = k * k;
        Color color = new Color(
            Mathf.Lerp(color0.r, color1.r, k),
            Mathf.Lerp(color0.g, color1.g, k),
            Mathf.Lerp(color0.b, color1.b, k),
            Mathf.Lerp(color0.a, color1.a, k));
        indicator.color = color;
    }

}
