/*
 * Cycles a UI Image through a sprite array at imgsPerSecond frames per second, either looping
 * forward or, when upAndDown is set, bouncing back and forth.
 */
using UnityEngine;
using UnityEngine.UI;


public class AnimateSpriteSheetScript : MonoBehaviour
{
    Image myImg;
    public Sprite[] sprites;
    int nowSprite = 0;
    public float imgsPerSecond;
    float finalTime;
    float myTime = 0;

    // for up and down
    public bool upAndDown;
    bool goingUp;
    // Start is called before the first frame update
    void Start()
    {
        myImg = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        myTime += Time.deltaTime;
        // The next frame shows once the accumulated time passes one frame interval. myTime then
        // resets to zero rather than carrying over the remainder.
        if (myTime > 1f / imgsPerSecond)
        {

            if (!upAndDown)
                nowSprite += 1;
            else
            {
                if (goingUp)
                {
                    nowSprite += 1;
                    if (nowSprite >= sprites.Length)
                    {
                        goingUp = false;
                        // With 4 sprites, stepping past index 3 gives 4, then 2, so the end frame
                        // isn't repeated. Reaching -1 gives 1. Since goingUp starts false, the
                        // first step from 0 lands on 1.
                        nowSprite -= 2;
                    }
                }
                else
                {
                    nowSprite -= 1;
                    if (nowSprite <= -1)
                    {
                        goingUp = true;
                        nowSprite += 2;
                    }
                }
            }

            nowSprite %= sprites.Length;
            myImg.sprite = sprites[nowSprite];
            myTime = 0;
        }
    }
}
