using UnityEngine;

public class RocketUpdate : MonoBehaviour
{
    /// <summary>
    /// Adds the amount to the player's saved coins.
    /// </summary>
    public void ParaEkle(int miktar)
    {
        PlayerPrefs.SetInt("para", PlayerPrefs.GetInt("para") + miktar);
    }
}
