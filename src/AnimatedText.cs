using UnityEngine;
using UnityEngine.UI;

public class AnimatedText : MonoBehaviour {

    private Text animatedText;
    private int targetValue;
    [SerializeField] float animDuration=0.5f;
    private void Awake()
    {
        animatedText = gameObject.GetComponent<Text>();
    }
    public void SetInt(int value) {

        targetValue = value;

        // Tweens from the number currently shown, so the text must parse as an int or Int32.Parse
        // throws. The update writes only while moving toward both this call's value and the latest
        // targetValue, so an older tween heading the other way stops overwriting.
        LeanTween.value(gameObject, System.Int32.Parse(animatedText.text), (float) value, animDuration).setEase(LeanTweenType.easeInOutQuad).setOnUpdate((float val) => {
            var currentTextVal = System.Int32.Parse(animatedText.text);
            if((value > currentTextVal) && (targetValue> currentTextVal)) {
                animatedText.text = ((int)val).ToString();
            } else if((value < currentTextVal) && (targetValue < currentTextVal)) {
                animatedText.text = ((int)val).ToString();
            }
        });

    }
}
