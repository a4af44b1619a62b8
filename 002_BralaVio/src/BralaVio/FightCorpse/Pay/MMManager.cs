/*
 * Declares MMManager, an empty class with no members or behaviour.
 */
using UnityEngine;
using BralaVio.FightCorpse.VO.LiBao;

namespace BralaVio.FightCorpse.Pay
{
    public class MMManager
    {

    }
}
