/*
 * Waits three seconds after Awake, then loads InitialScene; Invoke finds the method by its name
 * string.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class IntroSystem : MonoBehaviour
{
    void Awake()
    {
        Invoke("SwitchToInitialScene", 3.0f);
    }

    private void SwitchToInitialScene()
    {
        SceneManager.LoadScene("InitialScene");
    }
}
