/*
 * Callback type that carries one Vector3 position, named pos.
 */
using UnityEngine;

public delegate void MoveDelegateEvent(Vector3 pos);
