/*
 * Drives one enemy. The coroutine Start waits one second, stops the Moving animation, pins z to 0
 * and then starts a loop that spawns an EnemyMissile from Resources at the first child's x and y
 * every EnemyFiringFrequency seconds. Bullet hits lower health until the enemy is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy : MonoBehaviour {
    private Animator EnemyAnymator;
	// Use this for initialization
	void Awake () {
        EnemyAnymator = gameObject.GetComponent<Animator>();
	}

    private float health = 100f;
    public float EnemyFiringFrequency =3f;
    private float eachbulletHealthDecreaseby = 20f;
    public IEnumerator Start()
    {
        yield return new WaitForSeconds(1f);
        EnemyAnymator.SetBool("Moving", false);
        gameObject.transform.position = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y,0f);
        //Firing
        StartCoroutine(Fire());
    }
    private IEnumerator Fire()
    {
        while (true)
        {
            GameObject enemymissile = Instantiate(Resources.Load("Prefab/EnemyMissile")) as GameObject;
            enemymissile.transform.position = new Vector3(this.gameObject.transform.GetChild(0).position.x, this.gameObject.transform.GetChild(0).position.y, 0f);
            yield return new WaitForSeconds(EnemyFiringFrequency);
        }
        
    }
    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Bullet"))
        {
            // Starting at 100 with 20 taken per bullet, health goes 80, 60, 40, 20. The fifth hit
            // would leave 0, which is under 20, so it sets 0 and destroys the enemy.
            if (health - eachbulletHealthDecreaseby >= 20f)
            {
                health = health - eachbulletHealthDecreaseby;
            }
            else
            {
                health = 0;
                Destroy(gameObject);
            }
        }
    }
}
