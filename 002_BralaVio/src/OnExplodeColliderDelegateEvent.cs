/*
 * Callback type that carries one Vector3, named explodePos, to its handlers.
 */
using UnityEngine;

public delegate void OnExplodeColliderDelegateEvent(Vector3 explodePos);
