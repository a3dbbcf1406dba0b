/*
 * Attached to a button; each click writes the Turkish how-to-play text into the HTPAciklama Text,
 * the same target the English button uses, so the most recent click decides the panel's language.
 */
using UnityEngine;
using UnityEngine.UI;

public class AciklamaTR : MonoBehaviour
{


    void Start()
    {

        GetComponent<Button>().onClick.AddListener(() =>
        {

            GameObject.Find("HTPAciklama").GetComponent<Text>().text = "Aşağıdaki roketin kaptanı sizsiniz ancak dikkatli olun navigasyon sistemleri çalışmıyor yani roket dönemiyor ama merak etmeyin bir planınız var roket motorunu kullanarak ekrandaki gezegenlere ulaşın yerçekimi etkisi roketi çevirecektir böylece ekranın içinde kalmaya çalışın eğer ekrandan çıkarsanız roketiniz için yolun sonu olur tabi sizin için de unutmadan meteorlara da dikkat edin";

        });

    }
}
