/*
 * Animates a Text label counting from one integer toward another. CountUpStart sets the start,
 * target and direction, then Update steps the number by CountSpeed whenever more than 0.01 seconds
 * have built up. Each step rewrites the Text on the same object. Reaching or passing the target
 * snaps the value to it and stops stepping.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountUp : MonoBehaviour
{
    const float CountUpTime = 0.01f;
    
    public int CountSpeed = 10;
    int number;
    int targetNum;
    bool countUpFlag = false;
    bool countDownFlag = false;

    float timer = 0f;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;

        // Only one step runs per frame, so when frames take longer than 0.01 s, the pace follows
        // the frame rate.
        if (timer > CountUpTime)
        {
            timer = 0f;

            if (countUpFlag)
            {
                number += CountSpeed;
                if (number >= targetNum)
                {
                    countUpFlag = false;
                    // Overshoot is clamped: counting from 0 to 25 at speed 10 shows 10, 20, 25.
                    number = targetNum;
                }
                this.GetComponent<Text>().text = string.Empty + number;
            }

            else if (countDownFlag)
            {
                number -= CountSpeed;
                if (number <= targetNum)
                {
                    countDownFlag = false;
                    number = targetNum;
                }
                this.GetComponent<Text>().text = string.Empty + number;
            }
        }
    }

    public void CountUpStart(int num, int tNum)
    {
        // Equal values take the down branch, so the first step sets the target and stops.
        if (tNum > num)
        {
            countUpFlag = true;
            countDownFlag = false;
        }
        else
        {
            countUpFlag = false;
            countDownFlag = true;
        }

        timer = 0f;
        number = num;
        targetNum = tNum;
    }
}
