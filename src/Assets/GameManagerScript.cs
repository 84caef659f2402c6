/*
 * Runs a three-state round loop. A click in Start shows the grid and counts a round. Play goes on
 * until the grid reports every square in one state, and then the grid is hidden and the quote and
 * stored score are shown. A click in GameOver saves an incremented score, picks the next quote and
 * theme, and re-randomizes the grid. The round counter selects the light or dark theme, a new
 * square color every eighth round, and self-toggling squares past round 99.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class GameManagerScript : MonoBehaviour
{
    public Color[] colorPair = new Color[2];
    public GridManagerScript gridManager;
    public GameObject speedTextPrefab;
    public GameObject levelTextPrefab;
    public GameObject quoteTextPrefab;
    public Camera cam;

    public enum GameState { Start, Playing, GameOver };
    public GameState gameState;


    /// <summary>
    /// Rounds started; it goes up only on the Start-to-Playing click and drives theme, quote, color
    /// and mode choices.
    /// </summary>
    private uint counter;
    /// <summary>
    /// Set only on the first round, so the speed text is the average time per round since the first
    /// click.
    /// </summary>
    private float startTime;

    private uint score;

    private string quote = "";
    private string mode = "hard";

    //just call an instance to create the grid
    void Start()
    {
        gameState = GameState.Start;

        gridManager.CreateGrid();

        // The in-memory score is what the level text shows, so it is loaded before any round ends.
        score = PlayerConfig.LoadScore();

        // The white background here matches the light theme Next picks for a counter of 0.
        colorPair[0] = Util.RandomColor();
        colorPair[1] = Color.white;
        cam.backgroundColor = Color.white;

        gridManager.SetColorPair(colorPair);

        ResetQuote();
    }

    void Update()
    {
        // Queried every frame before the state checks, so a uniform grid ends a round on the same
        // frame play starts.
        bool isGameOver = gridManager.AllSameState();

        if (gameState == GameState.Start && Input.GetMouseButtonDown(0))
        {
            //Start Game
            gameState = GameState.Playing;

            gridManager.ShowGrid();
            HideQuoteText();

            counter++;
            if (startTime == 0)
            {
                startTime = Time.time;
            }
        }

        if (gameState == GameState.Playing)
        {
            // With t = 40 and counter = 5, the speed text reads "8.00s"; it is only written once
            // counter passes 3.
            var t = Time.time - startTime;

            if (counter > 3)
            {
                //Show Speed
                speedTextPrefab.GetComponent<TextMeshPro>().text = (t / counter).ToString("F2") + "s";
            }
        }

        if (gameState == GameState.Playing && isGameOver)
        {

            gameState = GameState.GameOver;
        }

        if (gameState == GameState.GameOver)
        {
            gridManager.HideGrid();
            ShowQuoteText();
            ShowLevelText();
        }

        if (gameState == GameState.GameOver && Input.GetMouseButtonDown(0))
        {
            gameState = GameState.Start;

            // Reloading before saving keeps the stored value authoritative, so a stored 7 becomes
            // 8.
            score = PlayerConfig.LoadScore();
            PlayerConfig.SaveScore(++score);

            ResetQuote();
            Next();
            gridManager.ResetGrid();
        }


    }

    public void HideQuoteText()
    {
        // The text objects are found by scene name on each call, so they must be named QuoteText,
        // SpeedText and LevelText.
        GameObject.Find("QuoteText").GetComponent<TextMeshPro>().text = "";
    }

    void ShowQuoteText()
    {
        GameObject.Find("QuoteText").GetComponent<TextMeshPro>().text = quote;
    }

    void ShowLevelText()
    {
        GameObject.Find("LevelText").GetComponent<TextMeshPro>().text = score.ToString();
    }

    void HideLevelText()
    {
        GameObject.Find("LevelText").GetComponent<TextMeshPro>().text = "";
    }

    void ResetQuote()
    {
        // True for counters 0–3, 8–11 and so on, the same counters Next gives the light theme.
        quote = Quotes.One(counter % 8 < 4);
    }

    public void Next()
    {
        //Calculate based on current counter
        if (counter % 8 > 3)
        {
            // Counters 4–7 of each block of 8 (e.g. 12 % 8 = 4) get the dark theme, and
            // colorPair[1] is the off-state square color, so it follows the background.
            cam.backgroundColor = Color.black;
            colorPair[1] = Color.black;

            GameObject.Find("QuoteText").GetComponent<TextMeshPro>().color = Color.white;
            GameObject.Find("SpeedText").GetComponent<TextMeshPro>().color = Color.white;
            GameObject.Find("LevelText").GetComponent<TextMeshPro>().color = Color.white;

        }
        else
        {
            cam.backgroundColor = Color.white;
            colorPair[1] = Color.white;

            GameObject.Find("QuoteText").GetComponent<TextMeshPro>().color = Color.black;
            GameObject.Find("SpeedText").GetComponent<TextMeshPro>().color = Color.black;
            GameObject.Find("LevelText").GetComponent<TextMeshPro>().color = Color.black;
        }


        //Check Mode
        if (counter > 99)
        {
            // Repeated calls are harmless because squares start toggling only when their mode goes
            // from non-positive to positive.
            gridManager.SetMode(0.5f);
        }

        //Generate new colors every 8 iterations
        if (counter % 8 == 0)
        {
            // Next runs after at least one round, so this fires at counters 8, 16, 24 and so on.
            colorPair[0] = Util.RandomColor();
            gridManager.SetColorPair(colorPair);
        }
    }
}
