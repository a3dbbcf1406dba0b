/*
 * Drives the player rocket. Touches on the lower half of the screen thrust it upward and sideways
 * while draining fuel. Trigger zones tagged "donus" flip its sideways direction and are then moved
 * higher, and fuel pickups refill it. Each frame, Update refreshes the score and camera and then
 * checks the side bounds. Leaving the bounds, or the explosion that follows any collision, ends
 * the run through yanma, which saves the high score, opens the end panel and pays out coins once.
 * Maximum fuel, the first-run help flag and the high score persist in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(BoxCollider2D))]

public class Control : MonoBehaviour
{
    private Rigidbody2D rb;

    /// <summary>
    /// Sideways direction of thrust, either 1 or -1; it flips at each turn zone.
    /// </summary>
    private int yon = 1;

    /// <summary>
    /// Stays true for one second after a turn, so the same zone cannot flip the direction twice.
    /// </summary>
    private bool Donusbekleme;

    public Camera Mcamera;

    Text SkorText;
    private bool benzinBitti;

    ParticleSystem PS;
    int maxskor = 0;


    /// <summary>
    /// Only the value 0 matters here: the opening tilt runs just once.
    /// </summary>
    int DokunmaSayisi = 0;


    GameObject Gasoline; //Gasoline objesi

    public GameObject yandinpanel;


    float Rocket_x;
    float Rocket_y;

    Animator Anim;

    public GameObject gasolineucu;

    /// <summary>
    /// Current fuel; it can exceed maxbenzinmiktarı after pickups, because each pickup adds 100.
    /// </summary>
    float benzin = 100;

    /// <summary>
    /// Height offset above which the next fuel pickup is placed; it grows with every placement.
    /// </summary>
    float Gasoline_y = 100f;

    int maxbenzinmiktarı = 100;

    /// <summary>
    /// Keeps the coin payout and the ad to once per run, because yanma can run on every frame the
    /// rocket stays out of bounds.
    /// </summary>
    public bool paraverme = false;

    public GameObject HTPpanel;



    void Start()
    {
        // Maximum fuel is read from storage, or saved as 100 when absent, and the run starts with
        // a full tank.
        if (PlayerPrefs.HasKey("benzin"))
        {
            maxbenzinmiktarı =  PlayerPrefs.GetInt("benzin");
        }
        else
        {
            PlayerPrefs.SetInt("benzin",100);
            maxbenzinmiktarı = 100;
        }


        benzin = maxbenzinmiktarı;




        // The help panel appears only on first launch, and the launch is then recorded.
        if (!PlayerPrefs.HasKey("HTP"))
        {
            HTPpanel.SetActive(true);

            PlayerPrefs.SetInt("HTP",1);
        }





        if (!PlayerPrefs.HasKey("HighScore"))
        {
            PlayerPrefs.SetInt("HighScore", 0);
        }



        

        Anim = GameObject.Find("Rocket").GetComponentInChildren<Animator>();

        Gasoline = GameObject.Find("gasoline");

        Gasoline.GetComponent<Rigidbody2D>().angularVelocity = 120;


        PS = GetComponent<ParticleSystem>();
        PS.Stop();

        
        rb = GetComponent<Rigidbody2D>();


        SkorText = GameObject.Find("Skor").GetComponent<Text>();

        yandinpanel.GetComponentInChildren<Button>().onClick.AddListener(()=>
        {
            SceneManager.LoadScene("Main");
        });


        // A zero-gravity body lets the gauge needle turn by angular velocity without falling.
        gasolineucu.AddComponent<Rigidbody2D>().gravityScale=0;

        StartCoroutine(gasolineucuSallandır());

        gasolineucu.GetComponent<Transform>().position = new Vector2(0,gasolineucu.GetComponent<Transform>().position.y);


    }




    // Update is called once per frame
    void Update()
    {
        skorYazım();
      KameraHareket();

        Rocket_x = GetComponent<Transform>().position.x;
        Rocket_y = GetComponent<Transform>().position.y;

        alanKontrol();


        // Only the first touch is read.
        if (Input.touchCount>0)
        {

            Touch dokunma = Input.GetTouch(0);



            if (!benzinBitti)
            {

                // Thrust applies on every frame the touch stays in the lower half, and it replaces
                // the velocity instead of adding to it.
                if (dokunma.position.y < Screen.height / 2)
                {
                    rb.gravityScale = 2;
                    rb.velocity = new Vector2(1.5f * yon, 5);
                    benzinAzalma();
                }
            }

           


            if (dokunma.phase == TouchPhase.Began)
            {
                // The first lower-half touch hides Mtext and tilts the rocket 15 degrees, one
                // degree per step, opposite to yon.
                if (DokunmaSayisi == 0)
                {
                    if (dokunma.position.y < Screen.height / 2)
                    {
                        GameObject.Find("Mtext").SetActive(false);
                        StartCoroutine(ilkDonder(yon));
                        DokunmaSayisi++;
                    }
                }



                if (benzin > 0)
                {
                    PS.Play();
                }


            }




            if (dokunma.phase == TouchPhase.Ended)
            {
                PS.Stop();
            }
        }

    }


    void alanKontrol()
    {
        // Past 3.3 units on either side, the rocket is nudged back and yanma runs on each frame it
        // stays outside.
        if (Rocket_x > 3.3)
        {
            rb.velocity += new Vector2(-1f, 0);
            yanma();
        }

        if (Rocket_x < -3.3)
        {
            rb.velocity += new Vector2(1f, 0);
            yanma();
        }
    }



    private void OnTriggerEnter2D(Collider2D collision)
    {

        if (collision.gameObject.tag == "donus")
        {

            collision.gameObject.transform.localScale = new Vector2(collision.gameObject.transform.localScale.x * -1, collision.gameObject.transform.localScale.y);


            // DonusBekle sets Donusbekleme before its first yield, so once the first branch runs,
            // the check in the second branch fails.
            if (yon == 1 && !Donusbekleme)
            {
                yon = -1;
                // Donder receives the old direction. For example, when yon changes from 1 to -1,
                // it gets 1 and rotates 15 steps of 2, which is +30 degrees.
                StartCoroutine(Donder(yon * -1));
                StartCoroutine(DonusBekle());
                DondurucuYerlestirme(collision.name);
            }
            if (yon == -1 && !Donusbekleme)
            {

                yon = 1;
                StartCoroutine(Donder(yon * -1));
                StartCoroutine(DonusBekle());
                DondurucuYerlestirme(collision.name);
            }
            GetComponent<AchUnlock>().achunlockMethod("ACHIEVEMENT_ID_PLACEHOLDER_1");
        }

        if (collision.gameObject.tag == "Gasoline")
        {
            // Each pickup adds 100 fuel whatever the maximum, and the pickup then moves further
            // up.
            benzin += 100;
            gasolineYerlestir();
        }



    }



    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Any collision explodes the rocket; meteors use a different animation flag and also
        // report achievements.
        if (collision.gameObject.tag == "meteor")
        {
            StartCoroutine(expAnimPlay("ExpGecis2"));
            GetComponent<AchUnlock>().achunlockMethod("ACHIEVEMENT_ID_PLACEHOLDER_2");
            GetComponent<AchUnlock>().inchach("ACHIEVEMENT_ID_PLACEHOLDER_3");
         


        }
        else
        {
            StartCoroutine(expAnimPlay("ExpGecis"));
            

        }
        if (PlayerPrefs.GetInt("ses")==1)
        {
            GetComponent<AudioSource>().Play();
        }

        

    }


    private void yanma()
    {
        benzin = 0;
        benzinBitti = true;




      
        int score = PlayerPrefs.GetInt("HighScore");
        // The thresholds nest, so a score of 300 reports the first two achievements.
        if (maxskor >100)
        {
            GetComponent<AchUnlock>().achunlockMethod("ACHIEVEMENT_ID_PLACEHOLDER_4");

            
            if (maxskor > 250)
            {
                GetComponent<AchUnlock>().achunlockMethod("ACHIEVEMENT_ID_PLACEHOLDER_5");
               
            }
            if (maxskor > 500)
            {
                GetComponent<AchUnlock>().achunlockMethod("ACHIEVEMENT_ID_PLACEHOLDER_6");
                
            }






        }

        // The stored best is replaced only when beaten; score then feeds the panel text below.
        if (maxskor > score)
            {
                PlayerPrefs.SetInt("HighScore", maxskor);
                score = maxskor;
            }

         if (paraverme == false)
            {
            GameObject.Find("Canvas").GetComponent<RocketUpdate>().ParaEkle(maxskor);
            GameObject.Find("Canvas").GetComponent<Reklam>().FullScreenAd();
            paraverme = true;
            

            }
        yandinpanel.SetActive(true);
        GameObject.Find("highScore").GetComponent<Text>().text = "High Score : " + score.ToString();
        GameObject.Find("CrScore").GetComponent<Text>().text = "Score : " + maxskor.ToString();
        
        
      
        

    }




    /// <summary>
    /// Waits use real time. Starting at 0, the needle turns about 60 degrees, then swings between
    /// roughly -60 and +60 degrees.
    /// </summary>
    IEnumerator gasolineucuSallandır()
    {

        gasolineucu.GetComponent<Rigidbody2D>().angularVelocity = 60;
        yield return new WaitForSecondsRealtime(1f);

        while (true)
        {
          
            gasolineucu.GetComponent<Rigidbody2D>().angularVelocity = -60;
            yield return new WaitForSecondsRealtime(2f);
            gasolineucu.GetComponent<Rigidbody2D>().angularVelocity = 60;
            yield return new WaitForSecondsRealtime(2f);

        }

        
       


    }




    /// <summary>
    /// Clears the sprite shortly after the explosion starts, so only the animation remains visible.
    /// </summary>
    IEnumerator nullSpriteMaker()
    {
        yield return new WaitForSecondsRealtime(0.2f);
        this.GetComponent<SpriteRenderer>().sprite = null;

    }


    /// <summary>
    /// Blocks thrust at once. After 1.02 seconds it clears the animation flag and ends the run
    /// through yanma.
    /// </summary>
    IEnumerator expAnimPlay(string AnimName)
    {
        benzinBitti = true;
        Anim.SetBool(AnimName,true);
        StartCoroutine(nullSpriteMaker());

        yield return new WaitForSecondsRealtime(1.02f);
        Anim.SetBool(AnimName,false);

        yanma();

    }



    /// <summary>
    /// Here yon is the parameter, not the field; each of the 15 steps rotates by yon*2 degrees,
    /// 0.03 seconds apart.
    /// </summary>
    IEnumerator Donder(int yon)
    {
        for (int i = 0; i < 15; i++)
        {
            GetComponent<Transform>().Rotate(new Vector3(0, 0, yon*2));
            yield return new WaitForSecondsRealtime(0.03f);
        }
    }

    IEnumerator ilkDonder(int yon)
    {
        for (int i = 0; i < 15; i++)
        {
            GetComponent<Transform>().Rotate(new Vector3(0, 0, yon*-1));
            yield return new WaitForSecondsRealtime(0.03f);
        }
    }


    IEnumerator DonusBekle()
    {
        Donusbekleme = true;
        yield return new WaitForSecondsRealtime(1f);
        Donusbekleme = false;


    }





    /// <summary>
    /// The camera follows only positive heights, with x fixed at 0 and z at -10; below zero it
    /// stays where it last was.
    /// </summary>
    void KameraHareket()
    {

        float kameracek = rb.position.y;


        if (kameracek > 0)
        {
            Mcamera.GetComponent<Transform>().position = new Vector3(0, kameracek, -10);
        }
    }

    /// <summary>
    /// Called each thrust frame. For example, benzin 50 of 100 gives b = 0.5, so the gauge fills
    /// halfway and the needle sits at x = -(1-0.5)*3 = -1.5.
    /// </summary>
    void benzinAzalma()
    {
        benzin = benzin-0.1f;
        if (benzin < 0 )
        {
            benzinBitti = true;
        }

        float b = benzin / maxbenzinmiktarı;

        GameObject.Find("Gasoline_Meter").GetComponent<Image>().fillAmount = b;

        gasolineucu.GetComponent<Transform>().position = new Vector2( 0 -(1-b)*3, gasolineucu.GetComponent<Transform>().position.y);



    }



    /// <summary>
    /// The zone is looked up by name. It is mirrored to the opposite x and raised by a random whole
    /// 3 to 9 units.
    /// </summary>
    void DondurucuYerlestirme(string dokunulan)
    {
        float DonduruY = GameObject.Find(dokunulan).GetComponent<Transform>().position.y; //Dondurucunun Y POSİTİONU


        int r = Random.Range(3, 10);

        GameObject.Find(dokunulan).GetComponent<Transform>().position = new Vector3(GameObject.Find(dokunulan).GetComponent<Transform>().position.x * (-1), DonduruY + r, 1);




    }





    /// <summary>
    /// The score is height plus 5, rounded by Convert.ToInt32. For example, y 12.6 gives 18. The
    /// text changes only when the best is beaten.
    /// </summary>
    void skorYazım()
    {
        int skor = System.Convert.ToInt32(rb.position.y + 5);
        if (skor>maxskor)
        {
            maxskor = skor;
            SkorText.text = "Score :" + skor.ToString();
        }
    }

    /// <summary>
    /// The integer range gives y from 75 to 129. For example, y = 80 with offset 100 places the
    /// pickup at 180, and 180 becomes the new offset.
    /// </summary>
    void gasolineYerlestir()
    {
        float y = Random.Range(75, 130);
        float x = Random.Range(-1.5f, 1.5f);
        Gasoline.GetComponent<Transform>().position = new Vector2(x, y + Gasoline_y);
        Gasoline_y = y + Gasoline_y;
    }




}
