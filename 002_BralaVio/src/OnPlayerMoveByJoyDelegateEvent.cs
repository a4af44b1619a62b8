/*
 * Callback type that carries an id, two Vector3 values fromPos and targetPos, and an int type.
 */
using UnityEngine;

public delegate void OnPlayerMoveByJoyDelegateEvent(int id, Vector3 fromPos, Vector3 targetPos, int type);
