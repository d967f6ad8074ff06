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
        // throws. Only the tween toward the latest targetValue writes, so an older one stops
        // overwriting.
        LeanTween.value(gameObject, System.Int32.Parse(animatedText.text), value, animDuration).setEase(LeanTweenType.easeInOutQuad).setOnUpdate((float val) => {
            if(value != targetValue) return;
            var currentTextVal = System.Int32.Parse(animatedText.text);
            if((value > currentTextVal) && (targetValue> currentTextVal)) {
                animatedText.text = ((int)val).ToString();
            } else if((value < currentTextVal) && (targetValue < currentTextVal)) {
                animatedText.text = ((int)val).ToString();
            }
        });

    }
}
