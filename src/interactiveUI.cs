/*
 * Dims an assigned UI Text and/or Image to quarter opacity while pressed, then restores each one's
 * earlier alpha on release. Start records which targets exist, buttonDown saves then dims, and
 * buttonUp restores the saved alpha, which is zero if buttonDown never ran.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class interactiveUI : MonoBehaviour {
    public Text targetText;
    public Image targetImage;
    
    //UI element type
    bool usingText;
    bool usingImage;

    //Old alpha
    float oldTextAlpha;
    float oldImageAlpha;

    /// <summary>
    /// Flags are set only here, so a target assigned after Start is ignored.
    /// </summary>
    public virtual void Start () {
        if (targetText) usingText = true;
        if (targetImage) usingImage = true;
    }

    public virtual void buttonDown () {
        if (usingText) {
            // A second buttonDown before buttonUp would save the dimmed 0.25 instead.
            oldTextAlpha = targetText.color.a;
            Color textColor = targetText.color;
            textColor.a = .25f;
            targetText.color = textColor;
        }

        if (usingImage) {
            oldImageAlpha = targetImage.color.a;
            Color imageColor = targetImage.color;
            imageColor.a = .25f;
            targetImage.color = imageColor;
        }
    }

    public virtual void buttonUp () {
        if (usingText) {
            Color textColor = targetText.color;
            textColor.a = oldTextAlpha;
            targetText.color = textColor;
        }

        if (usingImage) {
            Color imageColor = targetImage.color;
            imageColor.a = oldImageAlpha;
            targetImage.color = imageColor;
        }
    }
}
