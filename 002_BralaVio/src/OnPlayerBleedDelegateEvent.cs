/*
 * Callback type that carries an int id together with a HitedVo.
 */
using BrateLix.Scene.VO.Fight;

public delegate void OnPlayerBleedDelegateEvent(int id, HitedVo hitedVo);
