/*
 * Plays the bot's turn. Each frame, once the game is ready and the bot owns the turn, a coroutine
 * picks a random player worm as its target, solves an aiming angle and a launch force for it,
 * charges the worm's force up to that value and fires. isTurning stops the coroutine from starting
 * twice, and Bullet.OnDestroy clears it when the shot ends. Aim gets better as GameInfo.winStreak
 * grows, because both random errors are divided by winStreak + 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BotController : MonoBehaviour
{
    public bool turn;
    public float choosingTagerTime;
    public float calculatingTime;
    private Worm wormTurn;
    private GameObject target;
    [HideInInspector]
    public bool isTurning;
    private float angle;
    private float forceNeeded;
    public float angleEpsilon;
    public float forceEpsilon;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame

    void Update()
    {
        if (!GameManager.ready)
        {
            return;
        }

        UpdateTurn();
    }

    private void UpdateTurn()
    {
        if (GameManager.turnOwner == GameManager.Owner.bot && !isTurning)
        {

            StartCoroutine("BotTurn");
        }
    }

    IEnumerator BotTurn()
    {
        isTurning = true;
        wormTurn = GameManager.wormTurn.GetComponent<Worm>();
        target = ChooseTarget();
        yield return new WaitForSeconds(choosingTagerTime);
        // A force outside 0 to 1 is thrown away and solved again with new random error. Once under
        // 15 s of turn time remain, ShootSomeHow fires with the force clamped instead.
        do
        {
            angle = CalculateAngle();
            wormTurn.angle = angle;
            // The force error is uniform in ±forceEpsilon/(winStreak+1); e.g. forceEpsilon 0.2 and
            // winStreak 1 give ±0.1.
            forceNeeded = CalculateForce(angle) + Random.Range(-forceEpsilon / (GameInfo.winStreak + 1), forceEpsilon / (GameInfo.winStreak + 1));
            yield return new WaitForSeconds(calculatingTime);
            if (GameManager.Instance.turnTime < 15)
            {
                StartCoroutine("ShootSomeHow");
                yield break;
            }

        } while (forceNeeded > 1 || forceNeeded < 0);
        wormTurn.shooting = true;
        while (wormTurn.force < forceNeeded)
        {
            wormTurn.CollectForce();
            yield return new WaitForSeconds(Time.deltaTime);
        }
        wormTurn.shooting = false;
        wormTurn.Shoot();
    }

    IEnumerator ShootSomeHow()
    {
        forceNeeded = Mathf.Clamp(forceNeeded, 0, 1);
        wormTurn.shooting = true;
        while (wormTurn.force < forceNeeded)
        {
            wormTurn.CollectForce();
            yield return new WaitForSeconds(Time.deltaTime);
        }
        wormTurn.shooting = false;
        wormTurn.Shoot();
    }

    private GameObject ChooseTarget()
    {
        int playerId = Random.Range(0, GameManager.Instance.teamPlayer.Count);
        return GameManager.Instance.teamPlayer[playerId];
    }
    public float CalculateAngle()
    {
        wormTurn.RotateForceImage(this.angle);
        float y = target.transform.position.y - wormTurn.bulletStart.position.y;
        float x = target.transform.position.x - wormTurn.bulletStart.position.x;
        float angle = Mathf.Atan2(y, x) * 180 / Mathf.PI;
        // Folds a leftward angle into -90..90, since facing is handled by flipping the worm: 135°
        // becomes 45° and -135° becomes -45°.
        if (angle > 90)
        {
            angle = 180 - angle;
        }
        else
        if (angle < -90)
        {
            angle = -180 - angle;
        }
        float angleE = Random.Range(0, angleEpsilon / (GameInfo.winStreak + 1));
        return angle + angleE;

    }

    public float CalculateForce(float angle)
    {
        float y = target.transform.position.y - wormTurn.bulletStart.position.y;
        // x is measured along the worm's facing, so a target behind gives a negative x; the worm
        // then turns round and x becomes positive.
        float x = wormTurn.transform.localScale.x * (target.transform.position.x - wormTurn.bulletStart.position.x);
        if (x < 0)
        {
            wormTurn.FlipWorm();
            x = -x;
        }
        float g = Physics2D.gravity.y;
        // Bullets on layer 9 ignore wind; for the rest, wind counts as a horizontal acceleration
        // signed by facing.
        float wind = wormTurn.weapon.bullet.layer == 9 ? 0 : wormTurn.transform.localScale.x * GameManager.Instance.windArea.forceMagnitude;
        float tangensInAFormula = Mathf.Tan(angle * Mathf.PI / 180);
        // From x = v·cos·t + wind·t²/2 and y = v·sin·t + g·t²/2, removing v gives this value,
        // which is t²/2; v0 then follows from the x equation.
        float limitTimeInAFormula = (y - x * tangensInAFormula) / (g - wind * tangensInAFormula);
        float v0 = (x - wind * limitTimeInAFormula) / (Mathf.Cos(angle * Mathf.PI / 180) * Mathf.Sqrt(2 * Mathf.Abs(limitTimeInAFormula)));
        // The launch speed becomes a force value through the bullet's mass divided by weaponPower.
        float force = wormTurn.weapon.bullet.GetComponent<Rigidbody2D>().mass * v0 / wormTurn.weapon.weaponPower;
        Debug.Log("force=" + force);
        return force;
    }
}
