// Stand-in for the full-screen ad, whose ad service can't be had here: it only counts the ads shown.
using UnityEngine;

public class Reklam : MonoBehaviour
{
    public int shown;

    public void FullScreenAd()
    {
        shown++;
    }
}
