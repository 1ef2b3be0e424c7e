/*
 * Runs the player's fighter: each frame it reads WASD and J, moves and turns the fighter inside a
 * fixed rectangle of the arena, and plays run, idle and attack animations. Other code calls
 * takeDameBody or takeDameHead to deal damage. These lower hp, animate the health bar, and either
 * start a short stagger or end the fight. On death they call CockEnemy.enemy.Victory and
 * cameraIntro.camera.ShowGameOver. Two flags are shared by all methods: isDie freezes the fighter
 * until ready() and again after death or Victory, and hit marks a stagger.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CockController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the first instance only; CockEnemy and cameraIntro reach the player through
    /// it.
    /// </summary>
    public static CockController cock;
    Animation anim;

    Transform myTransform;
    /// <summary>
    /// True while a stagger coroutine runs; further damage is ignored and Attack is blocked until
    /// it clears.
    /// </summary>
    bool hit;
    /// <summary>
    /// Every movement, idle and attack call returns early while this is set.
    /// </summary>
    bool isDie;

    float hp;
    public Image imgHP;

    void Start()
    {
        anim = GetComponent<Animation>();
        myTransform = transform;
        hp = 100;
    }

    void Awake()
    {
        if (cock == null)
        {
            cock = this;
        }
        // Starts frozen: movement and attacks stay blocked until cameraIntro calls ready() after
        // the countdown.
        isDie = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.A))
        {
            MoveLeft();
        }
        if (Input.GetKey(KeyCode.W))
        {
            MoveUp();
        }
        if (Input.GetKey(KeyCode.D))
        {
            MoveRight();
        }
        if (Input.GetKey(KeyCode.S))
        {
            MoveDown();
        }
        
        if (Input.GetKeyDown(KeyCode.J))
        {
            Attack();
        }

        // Releasing any movement key returns to fightIdle even if another is still held; the next
        // frame's GetKey plays run again.
        if (Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.D) || Input.GetKeyUp(KeyCode.W) || Input.GetKeyUp(KeyCode.S))
        {
            UpKey();
        }
        
    }
    public void MoveRight()
    {
        if (isDie)
        {
            return;
        }
        anim.Play("run");
        // Yaw 270 points local forward along negative x, so only the lower x bound 245 is enforced
        // here; MoveLeft enforces the upper bound 266.
        myTransform.eulerAngles = new Vector3(0, 270, 0);
        myTransform.Translate(Vector3.forward * 5 * Time.deltaTime);

        if (myTransform.position.x < 245)
        {
            myTransform.position = new Vector3(245, myTransform.position.y, myTransform.position.z);
        }
    }

    public void MoveLeft()
    {
        if (isDie)
        {
            return;
        }
        anim.Play("run");
        myTransform.eulerAngles = new Vector3(0, 90, 0);
        myTransform.Translate(Vector3.forward * 5 * Time.deltaTime);

        if (myTransform.position.x > 266)
        {
            myTransform.position = new Vector3(266, myTransform.position.y, myTransform.position.z);
        }
    }

    public void MoveUp()
    {
        if (isDie)
        {
            return;
        }
        myTransform.eulerAngles = new Vector3(0, 180, 0);
        anim.Play("run");
        // Yaw 180 moves toward smaller z, clamped at 288; MoveDown moves toward larger z, clamped
        // at 302.
        myTransform.Translate(Vector3.forward * 5 * Time.deltaTime);

        if (myTransform.position.z < 288)
        {
            myTransform.position = new Vector3(myTransform.position.x, myTransform.position.y, 288);
        }
    }

    public void MoveDown()
    {
        if (isDie)
        {
            return;
        }
        myTransform.eulerAngles = new Vector3(0, 0, 0);
        anim.Play("run");
        myTransform.Translate(Vector3.forward * 5 * Time.deltaTime);

        if (myTransform.position.z > 302)
        {
            myTransform.position = new Vector3(myTransform.position.x, myTransform.position.y, 302);
        }
    }

    public void Attack()
    {
        if (!hit && !isDie)
        {
            anim.Play("attack");
            cameraIntro.camera.PlaySound(SoundCock.Kich);
        }
    }

    public void UpKey()
    {
        if (isDie)
        {
            return;
        }
        anim.Play("fightIdle");
    }

    public void takeDameBody(float dame)
    {
        if(hit)
        {
            return;
        }
        cameraIntro.camera.PlaySound(SoundCock.Hit);
        // StartCoroutine runs DownHP up to its first yield at once, so hp is already reduced for
        // the check below: at 100 hp a 30 damage hit leaves 70 and staggers, while reaching 0 or
        // below kills.
        StartCoroutine(DownHP(dame));
        if (hp > 0)
        {
            StartCoroutine(takeBody());
        }
        else
        {
            isDie = true;
            CockEnemy.enemy.Victory();
            cameraIntro.camera.ShowGameOver();
            anim.Play("attack/death");
        }
    }

    public void takeDameHead(float dame)
    {
        if(hit)
        {
            return;
        }
        cameraIntro.camera.PlaySound(SoundCock.Hit);
        StartCoroutine(DownHP(dame));
        if (hp > 0)
        {
            StartCoroutine(takeHead());
        }
        else
        {
            isDie = true;
            CockEnemy.enemy.Victory();
            cameraIntro.camera.ShowGameOver();
            anim.Play("attack/death");
        }
    }

    IEnumerator takeBody()
    {
        hit = true;
        // A hit during the attack animation plays the longer attack/hit stagger of 1.625 s;
        // otherwise the idle hit reaction is used.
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
        // UpKey restores fightIdle unless isDie was set meanwhile; clearing hit afterwards lets
        // damage and attacks resume.
        UpKey();
        hit = false;
    }

    IEnumerator takeHead()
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
        UpKey();
        hit = false;
    }

    /// <summary>
    /// The bar then falls 10 points per second: from 100 to 70 the fill drops from 1.0 toward 0.7
    /// over about 3 seconds.
    /// </summary>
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

    /// <summary>
    /// CockEnemy calls this when the enemy loses.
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
