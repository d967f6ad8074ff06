/*
 * When the scene starts, it asks the GameServices game service to authenticate, then shows the
 * _googlePlayIcon sprite on the assigned button image.
 */
using UnityEngine;

using UnityEngine.UI;

public class GameServiceLoginController : MonoBehaviour
{
    [SerializeField]
    private Sprite _googlePlayIcon;
    [SerializeField]
    private Sprite _gameCenterIcon;
    [SerializeField]
    private Image _buttonImage;

    // Start is called before the first frame update
    void Start()
    {
        GameServices.GetGameService().Authenticate();
        _buttonImage.sprite = _googlePlayIcon;
    }

}
