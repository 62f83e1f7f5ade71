using UnityEngine;

/// <summary>
/// Cycles a hazard through off, start animation, on and end animation; animation events are
/// expected to call PutOn and PutOff.
/// </summary>
public class LaserScript : MonoBehaviour
{
    public float lasercd; // duration of laser off
    public float lasertimeon; // duration of laser on
    public float laserCurCd; // current duration of laser off
    public float delay; // initial delay before the laser turns off / turnes on

    private float laserCurTimeOn; // current duration of laser on

    public bool disabled = false;
    private bool laseron;
    private bool laserStarted;

    Animator anim;

    #region initialization
    void Start()
    {
        laserCurCd = lasercd;
        laserCurTimeOn = lasertimeon;
        anim = GetComponent<Animator>();
    }
    #endregion

    void Update()
    {

        // Nothing counts down until delay runs out, so offsets between lasers stay fixed.
        if (delay > 0)
        {
            delay -= Time.deltaTime;
        }
        else
        {
            // Turn on laser timer and wait for the animation to end
            if (!laseron && laserCurCd <= 0 && !laserStarted && !disabled)
            {              
                laserCurCd = lasercd;
                laserStarted = true;
                StartLaser();
            }

            if (laseron)
            {
                laserCurTimeOn -= Time.deltaTime;
                if (laserCurTimeOn <= 0)
                {
                    StopLaser();
                }
            }
            else
            {
                // The off countdown also runs during the start animation, but PutOn resets it.
                laserCurCd -= Time.deltaTime;
            }

        }
    }

    #region Turn laser off and on
    /// <summary>
    /// Enable and Disable bypass the timers; while disabled, Update starts no new cycle.
    /// </summary>
    public void Enable()
    {
        disabled = false;
        StartLaser();
    }
    public void Disable()
    {
        disabled = true;
        StopLaser();
    }
    #endregion

    public void StartLaser()
    {
        anim.SetTrigger("Laserstart");
    }
    public void PutOn()
    {
        anim.SetTrigger("Laseron");
        // Both timers reset only when the beam is actually on, so the on time starts with the
        // visible beam.
        laserCurCd = lasercd;
        laserCurTimeOn = lasertimeon;
        laseron = true;
        // The collider follows laseron; it is hit only while the beam counts down.
        GetComponent<BoxCollider2D>().enabled = true;
    }
    public void StopLaser()
    {
        laseron = false;
        laserStarted = false;
        anim.SetTrigger("Laserend");
        GetComponent<BoxCollider2D>().enabled = false;
    }
    public void PutOff()
    {
        anim.SetTrigger("Laseroff");
    }
}
