/*
 * Callback type that carries one Vector2, named pos, to its handlers.
 */
using UnityEngine;

public delegate void OnPositionUpdateDelegateEvent(Vector2 pos);
