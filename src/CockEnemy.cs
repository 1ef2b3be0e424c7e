/*
 * Drives the opponent fighter. Once ready() is called, each frame it runs toward the player until
 * within 2 units, then idles and attacks at random intervals. Three damage entry points, for the
 * left leg, right leg and body, share the same flow as the player's. hp drops at once, the bar
 * animates down, and the fighter either staggers or dies. On death, CockController.cock.Victory
 * and cameraIntro.camera.ShowVictory are called. isDie gates the whole Update loop, and hit blocks
 * movement, attacks and further damage during a stagger.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CockEnemy : MonoBehaviour
{
    public static CockEnemy enemy;
    public Transform CockPlayer;

    Transform myTransform;
    Animation anim;

    float timeCount;
    /// <summary>
    /// Seconds to wait between attacks: the first is drawn from 1.5 to 3.5, later ones from 1.5 to
    /// 2.5.
    /// </summary>
    float timeAttack;
    bool follow;
    float hp;
    bool hit;
    bool isDie;

    public Image imgHP;

    void Start()
    {
        myTransform = transform;
        anim = GetComponent<Animation>();
        timeAttack = Random.Range(1.5f, 3.5f);
        hp = 100;
        // Set here rather than in Awake; it keeps the enemy still until cameraIntro's countdown
        // calls ready().
        isDie = true;
    }

    void Awake()
    {
        if (enemy == null)
        {
            enemy = this;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isDie)
        {
            return;
        }
        // Beyond 2 units it chases; within 2 units it fights, so the enemy never closes closer on
        // its own.
        if (Vector3.Distance(myTransform.position, CockPlayer.position) > 2f)
        {
            MoveToCock();
        }
        else
        {
            StopFollow();
            Fighting();
        }
    }

    void MoveToCock()
    {
        follow = true;
        Vector3 dir = CockPlayer.position - myTransform.position;

        // The enemy keeps facing the player even while staggered, but only moves and plays run
        // when hit is false.
        myTransform.forward = dir;
        if (!hit)
        {
            myTransform.position = Vector3.MoveTowards(myTransform.position, CockPlayer.position, 5 * Time.deltaTime);
            anim.Play("run");
        }
    }

    public void takeDameLeftLeg(float dame)
    {
        if (hit)
        {
            return;
        }
        cameraIntro.camera.PlaySound(SoundCock.Hit);
        // DownHP lowers hp before its first yield, so the hp check below already sees the new
        // value.
        StartCoroutine(DownHP(dame));
        if (hp > 0)
        {
            StartCoroutine(takeLeft());
        }
        else
        {
            isDie = true;
            CockController.cock.Victory();
            cameraIntro.camera.ShowVictory();
            anim.Play("attack/death");
        }
    }

    public void takeDameRightLeg(float dame)
    {
        if (hit)
        {
            return;
        }
        cameraIntro.camera.PlaySound(SoundCock.Hit);
        StartCoroutine(DownHP(dame));
        if (hp > 0)
        {
            StartCoroutine(takeRight());
        }
        else
        {
            isDie = true;
            CockController.cock.Victory();
            cameraIntro.camera.ShowVictory();
            anim.Play("attack/death");
        }
    }

    public void takeDameBody(float dame)
    {
        if (hit)
        {
            return;
        }
        cameraIntro.camera.PlaySound(SoundCock.Hit);
        StartCoroutine(DownHP(dame));
        if (hp > 0)
        {
            StartCoroutine(takeBody());
        }
        else
        {
            isDie = true;
            CockController.cock.Victory();
            cameraIntro.camera.ShowVictory();
            anim.Play("attack/death");
        }
    }

    IEnumerator takeLeft()
    {
        hit = true;
        if (anim.IsPlaying("attack"))
        {
            anim.Play("attack/hit");
            yield return new WaitForSeconds(1.625f);
        }
        else
        {
            anim.Play("hitLeft(Idle)");
            yield return new WaitForSeconds(0.625f);
        }
        anim.Play("fightIdle");
        hit = false;
    }

    IEnumerator takeRight()
    {
        hit = true;
        if (anim.IsPlaying("attack"))
        {
            anim.Play("attack/hit");
            yield return new WaitForSeconds(1.625f);
        }
        else
        {
            anim.Play("hitRight(Idle)");
            yield return new WaitForSeconds(0.625f);
        }
        anim.Play("fightIdle");
        hit = false;
    }


    IEnumerator takeBody()
    {
        hit = true;
        if (anim.IsPlaying("attack"))
        {
            anim.Play("attack/hit");
            yield return new WaitForSeconds(1.625f);
        }
        else
        {
            anim.Play("hit(Idle)");
            yield return new WaitForSeconds(0.665f);
        }
        anim.Play("fightIdle");
        hit = false;
    }

    IEnumerator DownHP(float dame)
    {
        float oldHP = hp;

        hp -= dame;
        while (oldHP > hp)
        {
            oldHP -= Time.deltaTime * 10;
            imgHP.fillAmount = oldHP / 100;
            yield return null;
        }
    }

    void Fighting()
    {
        // timeCount keeps growing while chasing or staggered, so an attack can fire on the first
        // frame after a stagger ends.
        timeCount += Time.deltaTime;
        if (timeCount > timeAttack && !hit)
        {
            anim.Play("attack");
            cameraIntro.camera.PlaySound(SoundCock.Kich);
            timeCount = 0;
            timeAttack = Random.Range(1.5f, 2.5f);
        }
    }

    void StopFollow()
    {
        // follow makes fightIdle play once on arriving, not every frame, so a running attack
        // animation is not cut off.
        if (follow)
        {
            anim.Play("fightIdle");
            follow = false;
        }
    }

    /// <summary>
    /// CockController calls this when the player dies.
    /// </summary>
    public void Victory()
    {
        isDie = true;
        anim.Play("crowing");
        cameraIntro.camera.PlaySound(SoundCock.Gagay);
    }

    public void ready()
    {
        isDie = false;
    }
}
