/*
 * A sprite acts as a button. A mouse press whose world position falls inside the sprite's bounds
 * loads the scene named GameScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIHandler : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0) && IsMouseOverButton())
        {
            LoadGame();
        }
    }

    bool IsMouseOverButton()
    {
        Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector3 buttonPosition = transform.position;
        Vector3 buttonSize = GetComponent<SpriteRenderer>().bounds.size;

        // The bounds are centered on the transform position with strict edges, so a 2×1 button at
        // (0,0) accepts x in (-1, 1) and y in (-0.5, 0.5).
        if (mousePosition.x > buttonPosition.x - buttonSize.x / 2 &&
            mousePosition.x < buttonPosition.x + buttonSize.x / 2 &&
            mousePosition.y > buttonPosition.y - buttonSize.y / 2 &&
            mousePosition.y < buttonPosition.y + buttonSize.y / 2)
        {
            return true;
        }

        return false;
    }

    public void LoadGame()
    {
        Debug.Log("Load Game");

        SceneManager.LoadScene("GameScene");
    }
}
