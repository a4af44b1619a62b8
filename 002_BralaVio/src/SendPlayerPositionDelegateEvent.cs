/*
 * Callback type that carries one Vector2, named pos, to each handler.
 */
using UnityEngine;

public delegate void SendPlayerPositionDelegateEvent(Vector2 pos);
