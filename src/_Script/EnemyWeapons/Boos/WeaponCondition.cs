using UnityEngine;

namespace _Script.EnemyWeapons.Boos
{
    /// <summary>
    /// ///ENEMYWEAPON CONDITION FOR A BOSS COLLIDER OR FOLLOING STATE
    /// </summary>
    public enum WeaponCondition
    {
        /// <summary>
        /// Running starts at 1, so default(WeaponCondition) is zero and matches no named member.
        /// </summary>
        Running = 1, Collided, WaitingForDesroy
    }
}
