/*
 * Attached to a button; each click writes the English how-to-play text into the Text component on
 * the object named HTPAciklama.
 */
using UnityEngine;
using UnityEngine.UI;

public class AciklamaENG : MonoBehaviour
{

   
    void Start()
    {

        GetComponent<Button>().onClick.AddListener(() =>
        {
            
            // Overwrites any text already there, so the help panel shows whichever language button
            // was clicked last.
            GameObject.Find("HTPAciklama").GetComponent<Text>().text = "You are a captain of a rocket but navigation systems are doomed you had to turn rocket using gravity be carefull there are asteroits and if you leave route your rocket will be blow up so use your engines to reach planets and keep your ship in route";

        });

    }
}
