using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIScoreControl : MonoBehaviour
{
    // declare instacne
    #region Variables

    public static UIScoreControl MyInstance;

    [Header("Game Object")]
    public GameObject startMessageObj;
    public GameObject soundControlButton;

    [Header("UI Element")]
    public Text scoreTest;
    public Text finalScoreTest;
    public Text topScoreTest;

    [Header("Sprite")]
    public Sprite soundAllowImage;
    public Sprite soundNotAllowImage;

    private int score;
    private int topScore;

    // speed increase logics
    private bool isIncreaseSpeed3time;
    private bool isIncreaseSpeed2time;
    private bool isIncreaseSpeed1time;

    #endregion

    // set the shared instance
    private void Awake()
    {
        // Only the first instance is kept; a later one leaves MyInstance pointing at the first,
        // even after a scene reload if that object was destroyed.
        if (MyInstance == null)
        {
            MyInstance = this;
        }
    }

    // Start is called before the first frame update
    private void Start()
    {
        // initialize the current score
        score = 0;
        FuncShowScore();

        finalScoreTest.text = string.Empty;

        // cal the current best score
        // if it does not exsist decalre a new variabale to store it.
        if (!PlayerPrefs.HasKey("TopScore"))
        {
            // Seeding the key keeps later GetInt reads defined; an existing best score is never
            // overwritten here.
            PlayerPrefs.SetInt("TopScore", 0);
        }

        // if it does not exsist declare new key to checking this is allow sound or not.
        if (!PlayerPrefs.HasKey("SoundAction"))
        {
            // Sound defaults to on (1) the first time the game runs.
            PlayerPrefs.SetInt("SoundAction", 1);
        }

        // active the stop sound image button.
        if (PlayerPrefs.GetInt("SoundAction") == 1)
        {
            soundControlButton.GetComponent<Image>().sprite = soundAllowImage;
        }
        else
        {
            soundControlButton.GetComponent<Image>().sprite = soundNotAllowImage;

        }

        // The button's sprite is set before hiding it, so it shows the saved state when activated.
        soundControlButton.SetActive(false);
    }


    // add game result
    public void FuncAddScore(int amount)
    {
        score += amount;
        // Only one threshold fires per call, checked highest first, so a single large add from 40
        // to 160 sets speed 1.3 and leaves the lower flags unset to fire on later adds, which
        // would lower speed to 1.2 then 1.1.
        if (score > 150 && !isIncreaseSpeed3time)
        {
            // set speed to 1.3f
            isIncreaseSpeed3time = true;
            PlayerMovement.MyInstance.speed = 1.3f;
        }
        else if (score > 100 && !isIncreaseSpeed2time)
        {
            // set speed to 1.2f
            isIncreaseSpeed2time = true;
            PlayerMovement.MyInstance.speed = 1.2f;
        }
        else if (score > 50 && !isIncreaseSpeed1time)
        {
            // set speed to 1.1f
            isIncreaseSpeed1time = true;
            PlayerMovement.MyInstance.speed = 1.1f;
        }

        FuncShowScore();
    }

    // show game result
    private void FuncShowScore()
    {
        scoreTest.text = score.ToString();
    }

    // hide tutorial message
    public void FuncHiddenStartMessage()
    {
        startMessageObj.SetActive(false);
    }

    // return current score
    public int FuncGetScore()
    {
        return score;
    }

    // restart the current scene
    public void FuncReStart()
    {
        // set off the game over menu
        GameOverAnimationControl.MyInstance.FuncGameOverMenuExit();

        // The one-second delay gives the game over menu time to exit before the scene reloads.
        Invoke("FuncStartAgain", 1.0f);
    }

    // reload the active scene by its build index
    private void FuncStartAgain()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    // active the final store
    public void FuncFinalScoreShow()
    {
        scoreTest.text = string.Empty;
        topScore = PlayerPrefs.GetInt("TopScore");

        // The saved best only changes when strictly beaten; a tie keeps the stored value.
        if (topScore < score)
        {
            // update the best score
            topScore = score;
            PlayerPrefs.SetInt("TopScore", topScore);
        }

        topScoreTest.text = "Top Score: " + topScore.ToString();
        finalScoreTest.text = "Your Score: " + score.ToString();
    }

    // toggle the sound setting and its button image
    public void FuncChangeSoundControl()
    {
        // on image
        if (PlayerPrefs.GetInt("SoundAction") == 1)
        {
            // off image
            PlayerPrefs.SetInt("SoundAction", 0);

            soundControlButton.GetComponent<Image>().sprite = soundNotAllowImage;
        }
        else
        {
            // on image
            PlayerPrefs.SetInt("SoundAction", 1);

            soundControlButton.GetComponent<Image>().sprite = soundAllowImage;

        }
    }

    public void FuncActiveSoundControlButton()
    {
        soundControlButton.SetActive(true);
    }
}
