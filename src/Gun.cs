/*
 * Runs a rotating turret that fires bullet volleys. Init turns upgrade indices into stats, Run
 * starts a rotation coroutine and a firing coroutine, and Stop ends both. Input subscriptions
 * reverse the turn direction on a quick click or a double click. Each shot takes bullets from the
 * pool and spreads them symmetrically around transform.right.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Gun : MonoBehaviour
{
    [SerializeField]
    private Transform m_BulletPosition = null;

    private const float startBulletSpeed = 6.0f;
    private const float bulletSpeedStep = 2.0f;

    private const float bulletStepInShot = 0.3f;
    private const float bulletAngleStepInShot = 10.0f;

    /// <summary>
    /// These stay zero until Init sets them.
    /// </summary>
    private int angularSpeed = 0;              //degrees in second
    private float shotingSpeed = 0;            // shot in second
    private float bulletSpeed = 0;             // units in second
    private float damage = 0;
    private int bulletsInShot = 0;

    float angle = 0;
    private int rotateDirection = 0;
    private bool pauseRotation = false;

    void Start()
    {
        InputController.Action_Input += (InputInfo inputInfo) => {   // usual click
            if (inputInfo.Type == InputType.Click)
            {
                // A click reverses direction only when its first and second recorded inputs are
                // less than 0.3 s apart.
                if ((inputInfo.MouseInputsInfo[1].Time - inputInfo.MouseInputsInfo[0].Time).TotalSeconds < 0.3)
                {
                    ChangeDirection();
                }
            }
        };

        InputController.Action_Input += (InputInfo inputInfo) => {
            if (inputInfo.Type == InputType.DoubleClick)
            {
                ChangeDirection();
            }
        };
    }

    public void Init(int angularSpeedIndex, int shotingSpeedIndex, int bulletSpeedIndex, int damageIndex, int bulletsInShot)
    {
        // Index 1 gives the start value and each higher index adds one step; for example,
        // bulletSpeedIndex 3 gives 6 + 2 * 2 = 10.
        angularSpeed = Balance.StartAngularSpeed + (angularSpeedIndex - 1) * Balance.AngularSpeedStep;
        shotingSpeed = Balance.StartShotingSpeed + (shotingSpeedIndex - 1) * Balance.ShotingSpeedStep;
        bulletSpeed = startBulletSpeed + (bulletSpeedIndex - 1) * bulletSpeedStep;
        damage = Balance.StartDamage + (damageIndex - 1) * Balance.DamageStep;
        this.bulletsInShot = bulletsInShot;
    }

    public void Run()
    {
        // The turret starts turning toward decreasing angles. ChangeDirection flips the sign, and
        // before Run the direction is 0, so flipping it has no effect.
        rotateDirection = -1;
        StartCoroutine("rotateCircle");
        StartCoroutine("shotCircle");
    }

    public void Stop()
    {
        StopCoroutine("rotateCircle");
        StopCoroutine("shotCircle");
    }

    public void PauseRotation(bool pause)
    {
        pauseRotation = pause;
    }

    public void ChangeDirection()
    {
        rotateDirection *= -1;
    }

    private IEnumerator rotateCircle()
    {
        // Waits one frame before the first rotation step.
        yield return null;
        while(true)
        {
            // Rotation stops while input is held or paused, but the firing coroutine keeps
            // running.
            if (!InputController.Instance.Holding && !pauseRotation)
            {
                angle += rotateDirection * Time.deltaTime * angularSpeed;
                // The angle wraps only when it rises above 360; in the negative direction it keeps
                // going down, which Quaternion.Euler still accepts.
                if (angle > 360)
                    angle -= 360;
                transform.rotation = Quaternion.Euler(0, 0, angle);
            }     
            yield return null;
        } 
    }

    private IEnumerator shotCircle()
    {
        // The period is computed once when Run starts; for example, 2 shots per second gives 0.5
        // s. A later Init takes effect only after Stop and Run.
        float period = 1.0f / shotingSpeed;
        yield return new WaitForSeconds(period);
        while (true)
        {
            shot();

            // Recoil: the gun snaps to the world origin, moves 0.1 units back against
            // transform.right, and returns. The second tween's end point is read when it is
            // appended, so it is the origin.
            transform.position = Vector3.zero;
            Sequence sequence = DOTween.Sequence();
            sequence.Append(DOTween.To(() => transform.position, x => transform.position = x, transform.position - transform.right * 0.1f, 0.1f));
            sequence.Append(DOTween.To(() => transform.position, x => transform.position = x, transform.position, 0.1f));

            yield return new WaitForSeconds(period);
        } 
    }

    private void shot()
    {
        float shift = bulletAngleStepInShot;
        float bulletShift = bulletStepInShot;

        // An odd count fires a centre bullet, with pairs offset by 0.3 units and 10 degrees per
        // ring. An even count has no centre bullet, so its first pair sits at half steps of 0.15
        // units and 5 degrees.
        if (bulletsInShot % 2 == 0)
        {
            shift = 5f;
            bulletShift = 0.15f;
        }
        else
        {
            Bullet bullet = createBullet(m_BulletPosition.position);
            bullet.Shot(transform.right);
        }

        // Even i fires on the positive side and odd i on the negative side, and i / 2 is the ring.
        // For example, 4 bullets land at ±0.15 units/±5° and then ±0.45 units/±15°; 3 bullets are
        // the centre plus ±0.3 units/±10°.
        for (int i = 0; i < (bulletsInShot / 2) * 2; i++)
        {
            int factorBullet = i % 2 == 0 ? 1 : -1;
            int factor = i / 2;
            Vector3 position = m_BulletPosition.position + factorBullet * transform.up * (bulletShift + factor * bulletStepInShot);
            Vector3 direction = Quaternion.Euler(0, 0, factorBullet * (shift + factor * bulletAngleStepInShot)) * transform.right;
            Bullet bullet = createBullet(position);
            bullet.Shot(direction);
        }
    }

    private Bullet createBullet(Vector3 startPosition)
    {
        // The pool supplies the bullet, and Init gives it this gun's damage, speed and start
        // position.
        Bullet bullet = ObjectsPool.Instance.GetBullet();
        bullet.Init(damage, bulletSpeed, startPosition);
        return bullet;
    }
}
