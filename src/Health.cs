/*
 * Tracks a car's integer health, costing one point per trigger hit with a short cooldown, and
 * shows steam, smoke and then fire as health falls. When health reaches zero the car's engine and
 * controller stop. A bot's death adds a kill to the car named "Muscle", and may start a brief slow
 * motion that FixedUpdate drives through t. For the player, Update shows the rival count and
 * health, and reports a win once kills equal Levelcars.
 */
using UnityEngine;
using UnityEngine.UI;

public class Health : MonoBehaviour
{
    public int DeathCar;
    public int HealthCar;
    public int SteamDamag;
    public int SmokeDamag;
    public GameObject Steam;
    public GameObject Smoke;
    public GameObject Fire;
    RCCCarControllerV2 carController;
    public int howLvl;
    public bool stopH;
    public float t;
    public float tD;
    public bool Bot;
    public bool Player;
    public bool Win;
    public Slider healthSlid;
    Rigidbody playerRigidbody;
	public Text CarNumb;
	public int Levelcars;

    /// <summary>
    /// Each Awake overwrites this, so with several cars it holds whichever Health woke last.
    /// </summary>
    public static Health Instance { get; set; }


    public void Awake()    
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {

        Steam.SetActive(false);
        Smoke.SetActive(false);
        Fire.SetActive(false);
        stopH = false;
        Debug.Log("LOLO" + PlayerPrefs.GetInt("raceId"));
        if (Bot)
        {
            playerRigidbody = GameObject.Find("Muscle").GetComponent<Rigidbody>();
            // Bot health grows with the level: LVLNMB 2 gives 2*10+30 = 50.
            HealthCar = GameObject.Find("raceLogic").GetComponent<RaceLogic>().LVLNMB * 10 + 30;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // tD is a hit cooldown that Update drains by scaled deltaTime, so further triggers are
        // ignored for about one second of game time.
        if (tD == 0)
        {
            HealthCar -= 1;
            tD = 1;
        }

    }
    void FixedUpdate()
    {
        if (t > 0)
        {
            t -= Time.fixedDeltaTime * 0.5f;
        }
        if (t > 0)
        {
            Debug.Log("t>0= "+t);
            // At t = 0.1π the sine is about 0.95, giving a time scale near 0.35; as t nears 0 the
            // sine falls to 0, giving about 0.67.
            Time.timeScale = 1 - ((1 + Mathf.Sin(4 * (45 * Mathf.Deg2Rad - t))) / 3);
            if (t < 0)
            {
                t = 0;
                Time.timeScale = 1;
            }
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (Player)
        {

            CarNumb.text = ("Rivals: " + DeathCar + "/" + Levelcars);
            healthSlid.value = HealthCar;
        }
        if (!stopH)
        {
            // Smoke is nested inside the steam check: with SteamDamag 20 and SmokeDamag 10, health
            // 15 shows steam and health 8 swaps it for smoke.
            if (HealthCar <= SteamDamag)
            {
                Steam.SetActive(true);
                if (HealthCar <= SmokeDamag)
                {
                    Smoke.SetActive(true);
                    Steam.SetActive(false);
                    if (HealthCar <= 0)
                    {

                        if (Player)
                        {
                            GameObject.Find("raceLogic").GetComponent<RaceLogic>().Racelose();
                        }
                        Smoke.SetActive(false);
                        GetComponent<RCCCarControllerV2>().engineRunning = false;
                        carController = GetComponent<RCCCarControllerV2>();
                        // Flips the flag; because this block runs once, an enabled controller ends
                        // up disabled.
                        carController.enabled = !carController.enabled;
                        Fire.SetActive(true);

                        // stopH makes this block run only once per car.
                        stopH = true;
                        if (Bot)
                        {
                            if (playerRigidbody.velocity.magnitude <= 10)
                            {
                                // If the player is faster than 10, t stays 0 and the component is
                                // destroyed this same frame.
                                t = Mathf.PI * 0.1f;
                            }
                            // Only a rival's death is counted as a kill, on the Health of the object named "Muscle".
                            GameObject.Find("Muscle").GetComponent<Health>().DeathCar += 1;
                        }
                    }
                }
            }
        }
        
        tD = tD - (Time.deltaTime);
        if (tD <= 0)
        {
            tD = 0;
        }
        if (t <= 0)
        {
            if (stopH)
            {
                // A dead car's component lasts until its slow motion is over.
                Time.timeScale = 1;
                Destroy(this);
            }

            t = 0;
        }
        
        if (Player && !Win)
        {
            if (DeathCar == Levelcars)
            {
             
                Time.timeScale = 0;
                GameObject.Find("raceLogic").GetComponent<RaceLogic>().RaceComplete();
                // Win stops RaceComplete from being called again on later frames.
                Win = true;
            }
        }
    }
}
