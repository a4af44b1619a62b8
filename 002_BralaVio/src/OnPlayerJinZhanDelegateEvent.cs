/*
 * Callback type that carries an id, a Vector2 fromPos, a float rote and a state.
 */
using UnityEngine;

public delegate void OnPlayerJinZhanDelegateEvent(int id, Vector2 fromPos, float rote, int state);
