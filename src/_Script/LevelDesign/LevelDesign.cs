/*
 * Serializable settings for one level, edited in the inspector and held by Level. They give the
 * ordered processes the level runs, the power-up types it uses, its mini boss and boss details,
 * and a tank prefab. They also set how many seconds obstacles, coins with default missiles, tanks
 * and soldiers keep appearing.
 */
using System.Collections.Generic;
using _Script.PowerUps;
using UnityEngine;

namespace _Script.LevelDesign
{
    #region LevelDesign

    [System.Serializable]
    public class LevelDesign
    {
        [Header("Options Available in This level .")]
        [Tooltip("The order is Important.")]
        public List<LevelProcess> Processes;
        [Header("List of Power up Will be used for this Level")]
        public List<TypeOfPowerUp> PowerUpForThisLevel;
        [Header("Mini Boss")]
        [Tooltip("Mini Boss Details.")]
        public MiniBossDetails CurrentLevelMiniBoss;

        [Header("Boss")]
        [Tooltip("Boss Details.")]
        public BossDetails CurrentLevelBoss;

        [Header("Tank Gameobject Prefab")]
        [Tooltip("Tank Prefab.")]
        public GameObject TankObject;
        [Header("Obstale will come for this Amount of Time .")]
        [Tooltip(
            "Time in seconds.If Obstacles is selected in LevelOptions.And if slider value greater than Zero.")]
        [Range(0f, 600)]
        [Space(20)]
        public float ObstacleApearingTime = 60;

        [Header("Coin and Default Missile will come for this Amount of Time .")]
        [Tooltip(
            "Time in seconds.If CoinAndDefaultMissile is selected in  LevelOptions.And if slider value greater than Zero.")]
        [Range(0f, 600)]
        [Space(20)]
        public float CoinAndDefaultMissileApearingTime = 60;
        [Header("Tank come for this Amount of Time .")]
        [Tooltip("Time in seconds.If Tank is Selected in LevelOptions.And if slider value greater than Zero.")]
        [Range(0f, 600)]
        [Space(20)]
        public float TankApearingTime = 60;
        [Header("Tank come for this Amount of Time .")]
        [Tooltip("Soldier in seconds.If Soldier is selected in LevelOptions.And if slider value  greater than Zero.")]
        [Range(60f,600f)]
        [Space(20)]
        public float SoldierApearingTime = 60;
    }

    #endregion
}
