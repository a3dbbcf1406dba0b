using UnityEngine;
using UnityEngine.UI;

public class CloseHTP : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // GameObject.Find only sees active objects, so the panel must be active when this button
        // is clicked.
        GetComponent<Button>().onClick.AddListener(()=>
        {
            GameObject.Find("HowtoPlayPAnel").SetActive(false);
        });
    }

}
