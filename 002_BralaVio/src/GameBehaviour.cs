/*
 * Forwards Unity's Awake and Start messages to the virtual OnAwake and OnStart methods, which
 * subclasses override instead.
 */
using UnityEngine;


public class GameBehaviour : MonoBehaviour
{
	void Awake()
	{
		OnAwake();
	}
	
	void Start()
	{
		OnStart();
	}
	
	virtual public void OnAwake()
	{
	}
	
	virtual public void OnStart()
	{
	}
}
