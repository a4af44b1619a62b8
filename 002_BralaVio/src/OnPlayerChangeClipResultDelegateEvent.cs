/*
 * Callback type that carries an id, a Vector2 fromPos, a state, curNum and totalNum.
 */
using UnityEngine;

public delegate void OnPlayerChangeClipResultDelegateEvent(int id, Vector2 fromPos, int state, int curNum, int totalNum);
