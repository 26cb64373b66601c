/*
 * Darkens the captured scene colors seventy percent toward black for five seconds at start, then
 * restores the saved colors.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tester_ColorEffect : MonoBehaviour
{
    IEnumerator Start()
    {
        GUIColorEffect effect = new GUIColorEffect();
        effect.ApplyModColor(0.7f, Color.black);
        yield return new WaitForSeconds(5);
        effect.RevertModColor();
    }
}
