/*
 * Internal class whose single method prints a fixed message through Unity.
 */
using UnityEngine;
using GameSpace;
using VELLAVEL;
using Bralefen.Util;

internal class My 
{
    public My()
    {
    }

    public void ThreadTest()
    {
        MonoBehaviour.print("Run.. ");
    }
}
