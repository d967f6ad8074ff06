/*
 * Starts context and service setup. Once the services report ready, it destroys the GDPR camera if
 * one is assigned and loads build index 1 additively.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameInit : MonoBehaviour
{
    [SerializeField]
    private GameObject gdprUICamera = null;

    private void Awake()
    {
        ContextInitializer.Initialize();

        GameServices.Initialize(OnInitComplete);

        Input.multiTouchEnabled = false;
        Application.targetFrameRate = 60;
    }

    private void OnInitComplete()
    {
        if (gdprUICamera)
        {
            Destroy(gdprUICamera);
        }

        // Additive mode keeps this scene loaded alongside scene 1.
        SceneManager.LoadScene(1, LoadSceneMode.Additive);
    }
}
