/*
 * Player variant whose action button distracts the enemy currently inside its trigger instead of
 * cutting a fence, tracking that enemy through trigger enter and exit.
 */
using UnityEngine;

public class PlayerMovementInfiltrated : PlayerController
{
	public EnemyMovement m_Enemy;

	//Distraction
	void OnTriggerEnter (Collider c){
		EnemyMovement enemy = c.GetComponent<EnemyMovement>();
		if (enemy != null){
			Debug.Log("trier");
			m_Enemy = enemy;
		}
	}
	void OnTriggerExit (Collider c){
		EnemyMovement enemy = c.GetComponent<EnemyMovement>();
		if (enemy != null){
			m_Enemy = null;

		}
	}


    protected override void ProcessAction()
    {

		if (m_Button2){
			Debug.Log("button");
			if (m_Enemy){
				m_Enemy.SetDistracted (transform);
			}
		}
	}

}
