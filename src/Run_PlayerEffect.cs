/*
 * Drives a runner's visual effects from its Run_Player events. Start subscribes to the landing,
 * hit, prop-pickup and prop-end events of the player on the same GameObject. Each handler either
 * spawns a one-off copy of an effect or plays or hides a persistent effect slot. Update keeps the
 * shadow visible only while the player is grounded.
 */
using UnityEngine;

public class Run_PlayerEffect : MonoBehaviour {
	
	private Run_Player player;
	
	public Run_Effect	groundEffect;
	public Run_Effect	hitEffect;
	public Run_Effect	getMagnetEffect;
	public GameObject	shadow;
	public Run_Effect	getGoldEffect;
	public Run_Effect	jetCansEffect;
	public Run_Effect	operationReversedEffect;
	public Run_Effect	superManEffect;
	// Use this for initialization
	void Start () {
		// Requires a Run_Player on this GameObject; without one, the subscriptions below throw.
		player = GetComponent<Run_Player>();
		player.onGrounded	+= OnGrounded;
		player.onHit		+= OnHit;
		player.onPropsGet	+= OnPropsGet;
		player.onPropsEffectStop	+= OnPropsStop;
	}
	
	// Update is called once per frame
	void Update () {
		if(player.isGrounded){
			shadow.SetActive(true);
		}
		else{
			shadow.SetActive(false);
		}	
	}
	
	void AddEffect(Run_Effect addEffect,Vector3 addPosition){
		if(addEffect == null){
			return;
		}
		// Spawns a copy of the prefab at the given world position and parents it to the player so
		// it travels along. Unassigned slots are skipped by the null check above.
		GameObject temp = Instantiate(addEffect.gameObject,addPosition,Quaternion.identity) as GameObject;
		temp.transform.parent = transform;
	}
	
	void OnGrounded(){
		AddEffect(groundEffect,transform.position);
	}
	
	void OnHit(Vector3 hitPosition){
		AddEffect(hitEffect,hitPosition);
	}
	
	void OnPropsGet(Run_PropsType getType){
		switch(getType){
		case Run_PropsType.Gold:
			if(getGoldEffect != null){
				getGoldEffect.Play();
			}
			break;
		
		case Run_PropsType.Magnet:
			if(getMagnetEffect != null){
				getMagnetEffect.Play();
			}
			break;
		
		case Run_PropsType.JetCans:
			if(jetCansEffect != null){
				jetCansEffect.Play();
			}
			break;
		
		case Run_PropsType.OperationReversed:
			if(operationReversedEffect != null){
				operationReversedEffect.Play();
			}
			break;
		
		case Run_PropsType.Superman:
			if(superManEffect != null){
				superManEffect.Play();
			}
			break;
		}
	
	}
	
	/// <summary>
	/// Gold has no case here, so its effect is played on pickup but never hidden by this handler.
	/// </summary>
	void OnPropsStop(Run_PropsType stopType){
		switch(stopType){
		case Run_PropsType.Magnet:
			if(getMagnetEffect != null){
				getMagnetEffect.Hide();
			}
			break;
		
		case Run_PropsType.JetCans:
			if(jetCansEffect != null){
				jetCansEffect.Hide();
			}
			break;
		
		case Run_PropsType.OperationReversed:
			if(operationReversedEffect != null){
				operationReversedEffect.Hide();
			}
			break;
		
		case Run_PropsType.Superman:
			if(superManEffect != null){
				superManEffect.Hide();
			}
			break;
		}
	}
}
