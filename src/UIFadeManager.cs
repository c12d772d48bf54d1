using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIFadeManager : MonoBehaviour
{
    // declear fade image
    #region Variables

    public Image fadeImage;

    private float duration = 2.0f;
    private float calculateTime;
    private Color imageInitialColor;

    private bool isFadein;

    #endregion
    // Start is called before the first frame update
    private void Start()
    {
        // declear variables
        duration = 2.0f;
        calculateTime = 0.0f;
        isFadein = false;
        imageInitialColor = fadeImage.color;

        // initialize the game data
        PlayerPrefs.SetInt("adTimeCount", 0);
        PlayerPrefs.SetInt("adShowCount", 0);

        // After 3 seconds the image switches from fading out to fading back in, and the scene
        // loads at 5 seconds, so the fade-in never finishes: it reaches about 2/2 seconds, i.e.
        // full colour at 5.
        Invoke("FuncSetFadeValue", 3.0f);
        Invoke("FuncGoNextScene", 5.0f);


    }

    // Update is called once per frame
    private void Update()
    {
        // cal the count value
        calculateTime += Time.deltaTime * (1.0f / duration);

        // calculateTime climbs by 1/duration per second, so with duration 2 it reaches 1 after 2
        // seconds; Lerp clamps values above 1.
        if (!isFadein)
        {
            // lerping fade color
            fadeImage.color = Color.Lerp(imageInitialColor, Color.clear, calculateTime);
        }
        else
        {
            fadeImage.color = Color.Lerp(Color.clear, imageInitialColor, calculateTime);
        }

    }

    // set variables
    private void FuncSetFadeValue()
    {
        isFadein = true;
        // Resetting to zero restarts the lerp so the fade-in begins from fully clear.
        calculateTime = 0.0f;
    }

    // change scene
    private void FuncGoNextScene()
    {
        SceneManager.LoadScene("Play");

    }
}
