/*
 * A grid cell holds a boolean state and shows it as colorPair[0] when true and colorPair[1] when
 * false. Every state change recolors the sprite. Once mode turns positive, a coroutine toggles the
 * state every mode seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SquareScript : MonoBehaviour
{
    public bool state = true;
    private Color[] colorPair = new Color[2];
    public Rigidbody2D rb;
    public SpriteRenderer sr;
    private bool isCoroutineExecuting = true;
    private float mode;

    public void SetColorPair(Color[] clr)
    {
        // The caller's array is stored, so later edits to it reach this square on its next
        // recolor.
        colorPair = clr;
        sr.color = state == true ? colorPair[0] : colorPair[1];
    }

      void Start()
    {
        //Set the custom size based on the screen size
        sr.size = new Vector2(Screen.width / 3.0f, Screen.width / 3.0f);
        sr.color = state ? colorPair[0] : colorPair[1];

        if (mode > 0)
        {
            StartCoroutine(ChangeMode());
        }
    }

    IEnumerator ChangeMode()
    {
        while (true)
        {
            if (!isCoroutineExecuting)
            {
                yield break;
            }
            
            // The mode is re-read on each pass, so a change to it takes effect after the current
            // wait.
            yield return new WaitForSeconds(mode);

            ToggleState();
        }
    }

    void Update()
    {

    }

    public void SetState(bool st)
    {
        state = st;
        sr.color = state == true ? colorPair[0] : colorPair[1];
    }

    public void ToggleState()
    {
        state = state == true ? false : true;
        sr.color = state == true ? colorPair[0] : colorPair[1];
    }

    public void SetMode(float md)
    {
        // Comparing with the previous value stops a second coroutine: 0 → 0.5 starts one, and 0.5
        // → 0.5 does not.
        float last = mode;
        mode = md;

        //Start toggling once the mode turns on
        if (last <= 0 && mode > 0)
        {
            StartCoroutine(ChangeMode());
        }
    }
}
