using UnityEngine;

/// <summary>
/// Builds a gridRows by gridColumns grid of squares and shows, hides, resets and recolours it.
/// Every method except CreateGrid needs CreateGrid to have run first.
/// </summary>
public class GridManagerScript : MonoBehaviour
{
    public int gridRows = 3;                 // Number of rows in the grid.
    public int gridColumns = 3;              // Number of columns in the grid.
    public GameObject squareItemPrefab;      // Square Item Prefab object.
    public float gridSpacing = 0.1f;         // Space between squares

    private GameObject[,] squareItems;

    public void CreateGrid()
    {

        // Initialize a 2D array to hold square item game objects
        squareItems = new GameObject[gridRows, gridColumns];

        // Loop through the rows and columns to create the grid
        for (int i = 0; i < gridRows; i++)
        {
            for (int j = 0; j < gridColumns; j++)
            {
                // Instantiate a new square item game object from the prefab
                GameObject squareItem = Instantiate(squareItemPrefab);
                squareItem.transform.parent = transform;

                //Set the custom size based on the screen size
                squareItem.GetComponent<SpriteRenderer>().size = new Vector2(Screen.width / 3.0f, Screen.width / 3.0f);

                // Calculate the grid position based on my the size of the square Item
                float x = (j - 1) * (gridSpacing + squareItem.GetComponent<SpriteRenderer>().bounds.size.x);
                float y = (i - 1.5f) * (gridSpacing + squareItem.GetComponent<SpriteRenderer>().bounds.size.y);

                squareItem.transform.position = new Vector2(x, y);

                //Set the inital state
                squareItem.GetComponent<SquareScript>().state = Random.Range(0, 2) == 0;

                // Add the square item to the array
                squareItems[i, j] = squareItem;
            }
        }

        //Set the position of the grid signly

        transform.position = new Vector2(0, 0);
    }

    public void Start()
    {
    }

    /// <summary>
    /// Squares react to touches only, whatever the game state. Hiding disables only the renderers,
    /// so hidden squares still toggle when touched.
    /// </summary>
    public void Update()
    {
        // Check if there is at least one touch
        if (Input.touchCount > 0)
        {
            // Iterate through each touch
            foreach (Touch touch in Input.touches)
            {
                // Check the touch phase
                if (touch.phase == TouchPhase.Began)
                {
                    // Get the touch position in screen space
                    Vector2 touchPosition = Camera.main.ScreenToWorldPoint(touch.position);

                    // Check if the touch intersects with any collider
                    Collider2D[] hitColliders = Physics2D.OverlapPointAll(touchPosition);

                    // Only the first overlapping collider is toggled, and it must carry a
                    // SquareScript.
                    if (hitColliders.Length > 0)
                    {
                        // The touch is over an object with a collider attached
                        GameObject touchedObject = hitColliders[0].gameObject;
                        //Change the state
                        touchedObject.GetComponent<SquareScript>().ToggleState();
                    }
                }
            }
        }
    }

    public bool AllSameState()
    {
        // Square [0,0] is the reference. The break leaves only the inner loop, but once AllSame is
        // false it never turns true again.
        bool state = squareItems[0, 0].GetComponent<SquareScript>().state;
        bool AllSame = true;

        for (int i = 0; i < gridRows; i++)
        {
            for (int j = 0; j < gridColumns; j++)
            {
                if (squareItems[i, j].GetComponent<SquareScript>().state != state)
                {
                    AllSame = false;
                    break;
                }
            }
        }

        return AllSame;
    }

    /// <summary>
    /// Each square's new state is random, so a reset can leave every square the same. The next
    /// round then ends right away.
    /// </summary>
    public void ResetGrid()
    {
        // Loop through the rows and columns to create the grid
        for (int i = 0; i < gridRows; i++)
        {
            for (int j = 0; j < gridColumns; j++)
            {

                //Set the inital state
                squareItems[i, j].GetComponent<SquareScript>().SetState(Random.Range(0, 2) == 0);
            }
        }
    }

    //Hide Shapea ahed of switching to game over
    public void HideGrid()
    {
        for (int i = 0; i < gridRows; i++)
        {
            for (int j = 0; j < gridColumns; j++)
            {

                squareItems[i, j].GetComponent<SpriteRenderer>().enabled = false;
            }
        }
    }

    public void ShowGrid()
    {
        for (int i = 0; i < gridRows; i++)
        {
            for (int j = 0; j < gridColumns; j++)
            {

                squareItems[i, j].GetComponent<SpriteRenderer>().enabled = true;
            }
        }
    }

    /// <summary>
    /// Every square receives the same array, so later edits to its elements are shared by all
    /// squares.
    /// </summary>
    public void SetColorPair(Color[] colorPair)
    {
        for (int i = 0; i < gridRows; i++)
        {
            for (int j = 0; j < gridColumns; j++)
            {

                squareItems[i, j].GetComponent<SquareScript>().SetColorPair(colorPair);
            }
        }
    }

    /// <summary>
    /// A positive value makes the squares toggle by themselves at that interval in seconds.
    /// </summary>
    public void SetMode(float mode)
    {
        for (int i = 0; i < gridRows; i++)
        {
            for (int j = 0; j < gridColumns; j++)
            {

                squareItems[i, j].GetComponent<SquareScript>().SetMode(mode);
            }
        }
    }
}
