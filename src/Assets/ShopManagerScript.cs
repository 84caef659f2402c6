using UnityEngine;
using TMPro;

public class ShopManagerScript : MonoBehaviour
{

    public GameObject PointsText;


    // Start is called before the first frame update
    void Start()
    {
        // Read once at Start, so scores saved later don't show until the scene reloads.
        PointsText.GetComponent<TextMeshPro>().text = "Points: " + PlayerConfig.LoadScore();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
