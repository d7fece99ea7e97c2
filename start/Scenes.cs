/*
 * Builds both scenes in code and fills the fields that components would otherwise get from the
 * inspector. Register hands the scene loader one builder per index. BuildGame then creates the
 * camera, the services, sound, the managers with their prefab templates, the boss, the canvas with
 * its menus and, last, the level buttons. Small helpers create objects, sprites, colliders, bodies
 * and animation clips, and return them so calls can be chained. Names carry meaning: the canvas
 * wiring matches Menumanager field names to object names, and BuildLevels looks up a panel that
 * BuildCanvas made.
 */
using System.Collections.Generic;
using System.Linq;
using _Script.BackGround;
using _Script.Blast;
using _Script.Boss;
using _Script.Coin;
using _Script.DeviceSize;
using _Script.EnemyWeapons.Boos;
using _Script.EnemyWeapons.Lazer;
using _Script.EnemyWeapons.Manager;
using _Script.EnemyWeapons.Missile;
using _Script.InAppPurchase;
using _Script.LevelDesign;
using _Script.Menu;
using _Script.Menu.DailyRewards;
using _Script.MiniBoss;
using _Script.PlayerFlight;
using _Script.PlayerWeapons;
using _Script.PowerUps;
using _Script.Sound;
using _Script.Splash;
using _Script.Tank;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Start
{
    /// <summary>
    /// The two scenes, built in code as the engine would load them: scene 0 the splash, scene 1 the
    /// menus and the game. All art is blank placeholders.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Index 0 is the splash that Program boots; scene 1 is the one the splash loads when its
        /// clip ends.
        /// </summary>
        public static void Register()
        {
            SceneManager.Register(0, BuildSplash);
            SceneManager.Register(1, BuildGame);
        }

        static GameObject Make(string name, GameObject parent = null, bool active = true, string tag = null)
        {
            var go = new GameObject(name);
            // worldPositionStays is false, so a child starts at its parent's origin and At places
            // it relative to the parent.
            if (parent != null) go.transform.SetParent(parent.transform, false);
            if (tag != null) go.tag = tag;
            // Deactivation comes after parenting and tagging; an inactive object also takes its
            // children out of activeInHierarchy, which Show and the canvas wiring test.
            if (!active) go.SetActive(false);
            return go;
        }

        /// <summary>
        /// An extension method, so placement chains after Make. It sets the local position, not the
        /// world position, with z at 0.
        /// </summary>
        static GameObject At(this GameObject go, float x, float y)
        {
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }

        /// <summary>
        /// Only a name and a size in units are set; both default to one unit.
        /// </summary>
        static Sprite Art(string name, float width = 1f, float height = 1f) => new Sprite { name = name, size = new Vector2(width, height) };

        /// <summary>
        /// The sprite takes the object's name, so each picture is told apart by the object that
        /// owns it.
        /// </summary>
        static SpriteRenderer Picture(GameObject go, float width, float height)
        {
            var renderer = go.AddComponent<SpriteRenderer>();
            renderer.sprite = Art(go.name, width, height);
            return renderer;
        }

        static BoxCollider2D Box(GameObject go, float width, float height, bool trigger = false)
        {
            var box = go.AddComponent<BoxCollider2D>();
            box.size = new Vector2(width, height);
            box.isTrigger = trigger;
            return box;
        }

        static Rigidbody2D Body(GameObject go, float gravity, float speedX = 0f)
        {
            var body = go.AddComponent<Rigidbody2D>();
            body.gravityScale = gravity;
            // Only a starting horizontal speed is given; the vertical speed starts at 0 and
            // gravityScale decides the rest.
            body.velocity = new Vector2(speedX, 0);
            return body;
        }

        /// <summary>
        /// The optional end event sits exactly at the clip's length, so the named method is called
        /// as the clip finishes. Passing enabled as false adds the animator without running it.
        /// </summary>
        static Animator Clip(GameObject go, float length, string endEvent = null, bool enabled = true)
        {
            var animator = go.AddComponent<Animator>();
            animator.clip = new AnimationClip { name = go.name, length = length };
            if (endEvent != null) animator.clip.events.Add(new AnimationEvent { time = length, functionName = endEvent });
            animator.enabled = enabled;
            return animator;
        }

        static void BuildSplash()
        {
            var splash = Make("Splash");
            // The timer and the clip both last one second, and the clip's end event calls
            // LoadSceneNow.
            splash.AddComponent<LoadSceneOnFadeout>().LoadSceneAfterTime = 1f;
            Clip(splash, 1f, "LoadSceneNow");
        }

        static void BuildGame()
        {
            var camera = Make("Main Camera", tag: "MainCamera");
            camera.transform.position = new Vector3(0, 0, -10);
            camera.AddComponent<Camera>();
            // DeviceSize lives on the camera and supplies the LeftCornerPoint that Flight uses as
            // its vertical bound.
            camera.AddComponent<DeviceSize>();

            Make("AnalyticsManager").AddComponent<AnalyticsManager>();
            var ads = Make("AdsManager").AddComponent<AdsManager>();
            ads.AppId = "test-app-id";
            ads.AppInterstitialId = "test-interstitial-id";
            ads.RewardVideoId = "test-reward-video-id";

            BuildSound();
            // Every template hangs under this inactive object, so templates are not active in the
            // scene and Show does not list them; the managers work from clones.
            var prefabs = Make("Prefabs", active: false);
            var managers = Make("Managers");
            managers.AddComponent<_Script.EditorControl.EditorControl>();
            var holders = Make("Holders");
            // Each holder is a child of Holders and collects the clones of one kind.
            Transform Holder(string name) => Make(name, holders).transform;

            var powerUps = managers.AddComponent<PowerUpManager>();
            powerUps.LifePowerUpSprite = Art("FullLife");
            powerUps.BombPowerUpSprite = Art("Bomb");
            powerUps.SpecialBulletPowerUpSprite = Art("SpecialBullet");
            powerUps.HalfLifePowerUpSprite = Art("HalfLife");
            powerUps.PowerUpPrefab = PowerUpPrefab(prefabs);
            powerUps.PowerUpHolder = Holder("PowerUpHolder");
            // Minimum and maximum per power-up kind. For HalfLife, Flight divides the amount by
            // 100, so 20 and 60 stand for 0.2 and 0.6 of a heart.
            powerUps.MinHealthReceived = 20;
            powerUps.MaxHealthReceived = 60;
            powerUps.MinBombReceived = 1;
            powerUps.MaxBombReceived = 5;
            powerUps.MinSpecialBulletReceived = 1;
            powerUps.MaxSpecialBulletReceived = 2;
            powerUps.MinFullLifeReceived = 1;
            powerUps.MaxFullLifeReceived = 2;

            // Made once and shared: the boss and the mini boss both fire this template, and into
            // the same holder.
            var bossWeapon = BossWeaponPrefab(prefabs);
            var weapons = managers.AddComponent<FlightWeaponSystem>();
            weapons.FiringBullet = BulletPrefab(prefabs, "Bullet");
            weapons.FiringSpecialBullet = BulletPrefab(prefabs, "SpecialBullet");
            weapons.FiringBomb = BombPrefab(prefabs);
            weapons.BulletHolder = Holder("BulletHolder");
            weapons.BombHolder = Holder("BombHolder");
            weapons.SpecialBulletHolder = Holder("SpecialBulletHolder");

            managers.AddComponent<FlightManager>().FlightPrefab = PlanePrefab(prefabs);

            var enemyWeapons = managers.AddComponent<EnemyWeaponsManager>();
            enemyWeapons.MissilePrefab = MissilePrefab(prefabs);
            enemyWeapons.LezerPrefab = LaserPrefab(prefabs);
            // Missiles and lasers start from x 9.5 on the centre line, as do the coins further
            // down.
            enemyWeapons.EnemyWeaponGenerationPoint = Make("EnemyWeaponGenerationPoint", managers).At(9.5f, 0).transform;
            enemyWeapons.EnemyWeaponHolder = Holder("EnemyWeaponHolder").gameObject;
            enemyWeapons.MissileInstantiateTimeGap = 1.5f;
            enemyWeapons.LazerInstantiateTimeGap = 2f;
            enemyWeapons.DistanceBetweenEachMissile = 1.2f;
            enemyWeapons.MissileLimitBound = 5;
            enemyWeapons.LazerLimitBound = 3;
            // The same missile template is registered under a resource path, so code that loads
            // Prefab/EnemyMissile gets this object.
            Resources.Register("Prefab/EnemyMissile", enemyWeapons.MissilePrefab);

            var coins = managers.AddComponent<CoinManager>();
            coins.CoinPrefab = CoinPrefab(prefabs);
            coins.OriginPoint = Make("CoinOrigin", managers).At(9.5f, 0).transform;
            coins.CoinHolder = Holder("CoinHolder");
            coins.CoinTime = 1.5f;
            coins.DistanceBetweenEachCoin = 1.2f;
            coins.LimitBound = 3;

            managers.AddComponent<FlightPurchaseManager>();
            // The product list comes from Packs, the table BuildCanvas also uses for the shop
            // buttons. Each button's identifier is therefore a registered product that
            // BuyConsumable can find.
            managers.AddComponent<InAppPurchaseManager>().ConsumableProductIdentifiers =
                Packs.Select(p => p.id).ToList();

            var levelManager = managers.AddComponent<LevelManager>();
            levelManager.LevelBackGroundHolder = Make("Backgrounds").transform;
            // 1 and 5 are the indices of the first Desert level and of the Snow level built in
            // BuildLevels.
            levelManager.IntroductionLevelIndex = new List<float> { 1, 5 };
            // One inactive background per environment, in Environments order, so index 0 is Desert
            // and index 1 is Snow.
            var backgrounds = Environments.Select(e => Background(levelManager.LevelBackGroundHolder, e + "Background")).ToArray();

            var bossWeaponHolder = Holder("BossWeaponCloneHolder");
            var bossObject = BuildBoss(bossWeapon, prefabs, bossWeaponHolder);
            // BuildCanvas must run before BuildLevels, which finds the LevelHolder panel created
            // there.
            BuildCanvas();
            BuildLevels(backgrounds[0], backgrounds[1], bossObject, TankPrefab(prefabs), MiniBossPrefab(prefabs, bossWeapon, bossWeaponHolder));
        }

        static void BuildSound()
        {
            var go = Make("SoundManager");
            var sound = go.AddComponent<SoundManager>();
            sound.SoundAudioSource = Make("Music", go).AddComponent<AudioSource>();
            sound.SoundAudioSource.loop = true;
            // Enum.GetNames returns names in the order of their values, so with default numbering
            // the clip at index i belongs to the member whose value is i. Music clips last 60
            // seconds and effect clips half a second.
            sound.AudioclipListForSoundArray = System.Enum.GetNames(typeof(AudioclipListForSound))
                .Select(n => new AudioClip { name = n, length = 60f }).ToArray();
            sound.AudioclipListForSfxArray = System.Enum.GetNames(typeof(AudioclipListForSfx))
                .Select(n => new AudioClip { name = n, length = 0.5f }).ToArray();
            // One effect source per effect clip, in the same order, so index i of both arrays
            // refers to the same effect.
            sound.SfxAudioSource = sound.AudioclipListForSfxArray
                .Select(c => Make("Sfx" + c.name, go).AddComponent<AudioSource>()).ToArray();
        }

        static GameObject Background(Transform holder, string name)
        {
            // Created inactive under the level manager's holder; each level names one of these as
            // its background, 18 by 10 units and scrolling at 0.1.
            var go = Make(name, holder.gameObject, active: false);
            Picture(go, 18, 10);
            var scroll = go.AddComponent<BackgroundManager>();
            scroll.XVelocity = 0.1f;
            return go;
        }

        static GameObject PlanePrefab(GameObject prefabs)
        {
            // The Player tag is what the boss weapon's and the tank shell's tag lists match in
            // order to hit the plane.
            var plane = Make("Plane", prefabs, tag: "Player");
            Picture(plane, 1.2f, 0.6f);
            Box(plane, 1.2f, 0.6f);
            // Gravity 0.6 pulls the plane down between flies, and each fly sets an upward speed of
            // 4.
            Body(plane, 0.6f);
            var flight = plane.AddComponent<Flight>();
            flight.FlyUpSpeed = 4f;
            flight.FiringPointForBullet = Make("BulletPoint", plane).At(0.9f, 0).transform;
            flight.FiringPointForBomb = Make("BombPoint", plane).At(0.3f, -0.5f).transform;
            // The blast child's 0.5-second clip matches Flight's default DestroyAfterBlastTime of
            // 0.5, which is not changed here.
            flight.BlastObject = Make("PlaneBlast", plane, active: false);
            Clip(flight.BlastObject, 0.5f);
            return plane;
        }

        static GameObject BulletPrefab(GameObject prefabs, string tag)
        {
            // Name and tag are the same string; Bullet and SpecialBullet are the tags that the
            // boss, mini boss and tank lists test.
            var bullet = Make(tag, prefabs, tag: tag);
            Picture(bullet, 0.3f, 0.15f);
            Box(bullet, 0.3f, 0.15f);
            // No gravity and a speed of 12 to the right; the bullet carries the same
            // TankShellBlast component as the tank's fire effect, with AutoDestroyTime 2.
            Body(bullet, 0f, 12f);
            bullet.AddComponent<TankShellBlast>().AutoDestroyTime = 2f;
            return bullet;
        }

        static GameObject BombPrefab(GameObject prefabs)
        {
            var bomb = Make("Bomb", prefabs, tag: "Bomb");
            Picture(bomb, 0.4f, 0.4f);
            Box(bomb, 0.4f, 0.4f);
            Body(bomb, 0.5f);
            var script = bomb.AddComponent<Bomb>();
            script.Xvelocity = 7f;
            script.Yvelocity = 2f;
            script.RotationSpeed = 90f;
            script.TagAllowedForCollision = new List<string> { "Boss", "MiniBoss", "Tank", "Missile", "BossWeapon" };
            Clip(Make("BombBlast", bomb, active: false), 0.6f);
            Make("BombVisual", bomb);
            return bomb;
        }

        static GameObject MissilePrefab(GameObject prefabs)
        {
            var missile = Make("Missile", prefabs, tag: "Missile");
            Body(missile, 0f);
            // The sprite sits on a child, while the collider and body stay on the root.
            Make("MissileSprite", missile).AddComponent<SpriteRenderer>().sprite = Art("Missile", 0.8f, 0.3f);
            var script = missile.AddComponent<Missile>();
            script.Speed = 5f;
            script.DestroyAfterTime = 5f;
            // Flight reads this as the share of a heart that one missile takes.
            script.PercentageDamegedBymissile = 0.35f;
            script.MissileCollider = Box(missile, 0.8f, 0.3f);
            script.MissileAnimator = Clip(missile, 0.8f, enabled: false);
            return missile;
        }

        static GameObject LaserPrefab(GameObject prefabs)
        {
            // No tag and no body; Flight recognises a laser by its Lazer component and takes a
            // whole heart for it.
            var laser = Make("Lazer", prefabs);
            Picture(laser, 3f, 0.2f);
            Box(laser, 3f, 0.2f);
            var script = laser.AddComponent<Lazer>();
            script.Speed = 6f;
            script.DestroyAfterTime = 4f;
            return laser;
        }

        static GameObject CoinPrefab(GameObject prefabs)
        {
            var coin = Make("Coin", prefabs);
            coin.AddComponent<SpriteRenderer>();
            // The collider is a trigger, so touching a coin raises trigger events instead of a
            // collision.
            Box(coin, 0.5f, 0.5f, trigger: true);
            var script = coin.AddComponent<CoinScript>();
            script.Speed = 4f;
            script.DestroyAfterTime = 5f;
            return coin;
        }

        static GameObject PowerUpPrefab(GameObject prefabs)
        {
            var powerUp = Make("PowerUp", prefabs);
            // A trigger collider, which is what Flight.OnTriggerEnter2D needs in order to pick the
            // power-up up.
            Box(powerUp, 0.6f, 0.6f, trigger: true);
            Make("PowerUpSprite", powerUp).AddComponent<SpriteRenderer>();
            var script = powerUp.AddComponent<PowerUp>();
            script.PowerUpSpeed = 2f;
            script.PowerUpAutoDestroyTime = 8f;
            return powerUp;
        }

        static GameObject BossWeaponPrefab(GameObject prefabs)
        {
            var weapon = Make("BossWeapon", prefabs);
            Picture(weapon, 0.5f, 0.5f);
            Box(weapon, 0.5f, 0.5f);
            Body(weapon, 0f);
            var blast = Make("BossWeaponBlast", weapon, active: false);
            Clip(blast, 0.5f);
            var script = weapon.AddComponent<BossWeapon>();
            script.WeaponSpeed = 5f;
            // Every tag listed here is one this file gives to the plane or to a player weapon.
            script.WeaponsDestroyTag = new List<string> { "Player", "Bullet", "SpecialBullet", "Bomb" };
            script.WeaponBlastEffect = blast;
            script.WeaponAutoDestroyAfterTime = 4f;
            // Flight takes this as half a heart per hit.
            script.PercentageDamegedByWeapon = 0.5f;
            return weapon;
        }

        static GameObject BuildBoss(GameObject weapon, GameObject prefabs, Transform cloneHolder)
        {
            var root = Make("BossRoot");
            var holder = Make("BossHolder", root);
            // The boss starts inactive under an active holder, and its blast template sits under
            // Prefabs.
            var bossObject = Make("Boss", holder, active: false);
            var renderer = Picture(bossObject, 2f, 2f);
            Box(bossObject, 2f, 2f);
            var healthBar = Make("BossHealthBar", bossObject).At(0, 1.3f);
            healthBar.transform.localScale = new Vector3(2, 2, 1);
            var blast = Make("BossBlast", prefabs);
            Clip(blast, 1.3f);
            var boss = bossObject.AddComponent<Boss>();
            boss.BossInitialHealth = 1000;
            boss.GreenHelathBar = healthBar;
            boss.NormalHealthReduceFactorPercentage = 0.05f;
            boss.SpecialHealthReduceFactorPercentage = 0.15f;
            boss.BossWeaponFireInterval = 1f;
            boss.BossBulkWeaponFireInterval = 3f;
            boss.BossWeapon = weapon;
            boss.BlastObject = blast;
            // Two cannon points on the boss's left side, one above its centre and one below.
            boss.BossWeaponCanonPoint = new List<Transform>
            {
                Make("BossCanonPoint1", bossObject).At(-1.5f, 0.5f).transform,
                Make("BossCanonPoint2", bossObject).At(-1.5f, -0.8f).transform,
            };
            boss.DefaultWeaponTag = new List<string> { "Bullet" };
            boss.SpecialWeaponTag = new List<string> { "SpecialBullet", "Bomb" };
            boss.AllowedPowerUpWeapons = new List<TypeOfPowerUp> { TypeOfPowerUp.Bomb, TypeOfPowerUp.SpecialBullet, TypeOfPowerUp.HalfLife, TypeOfPowerUp.FullLife };
            // The same holder that the mini boss uses for its shots.
            boss.BossWeaponCloneHolder = cloneHolder;
            boss.AttachedRenderer = new[] { renderer };
            boss.BossPositionCorrection = 1.5f;
            return bossObject;
        }

        static GameObject TankPrefab(GameObject prefabs)
        {
            // The template lies at x 10, y -3.5, to the right and low.
            var tank = Make("Tank", prefabs, tag: "Tank").At(10f, -3.5f);
            Picture(tank, 2f, 1f);
            Box(tank, 2f, 1f);
            Body(tank, 0f);
            var bazooka = Make("Bazooka", tank).At(-0.3f, 0.6f);
            Make("TankBody", tank);
            var blast = Make("TankBlast", tank, active: false);
            Clip(blast, 1f);

            // A shell aims on enable, before it is moved to the cannon: from where the prefab lies.
            var shell = Make("TankShell", prefabs).At(8.9f, -2.6f);
            Picture(shell, 0.3f, 0.3f);
            Box(shell, 0.3f, 0.3f);
            Body(shell, 0f);
            var shellBlast = Make("TankShellBlast", shell, active: false);
            // RootGameObject points at the shell, and the blast clip calls DestroyRootGameobject
            // when it ends at 0.5 seconds.
            shellBlast.AddComponent<OnTankShellBlastComplete>().RootGameObject = shell;
            Clip(shellBlast, 0.5f, "DestroyRootGameobject");
            var shellScript = shell.AddComponent<TankShell>();
            shellScript.TankShellSpeed = 0.5f;
            shellScript.BlastGameObject = shellBlast;
            // Player is the only tag listed for the shell.
            shellScript.TagAllowedForCollision = new List<string> { "Player" };

            var fireEffect = Make("TankShellBlastEffect", prefabs);
            fireEffect.AddComponent<TankShellBlast>().AutoDestroyTime = 2f;

            var script = tank.AddComponent<TanakManager>();
            script.ShellBlastEffect = fireEffect;
            script.Shell = shell;
            script.TankFireInterval = 2f;
            script.TankAutodestroyTime = 14f;
            script.Bazooka = bazooka;
            script.BlastGameobject = blast;
            script.TankSpeed = 1f;
            script.TankCanonPoint = Make("TankCanonPoint", bazooka).At(-0.8f, 0.3f).transform;
            script.TankHealth = 100;
            script.OnDestroyGetPowerUp = TypeOfPowerUp.Bomb;
            script.HealthReduceFactorForNormalObject = 0.1f;
            script.HealthReduceFactorForSpecialObject = 0.34f;
            script.AllowedNormalCollidedObject = new List<string> { "Bullet" };
            script.AllowedSpecialCollidedObject = new List<string> { "SpecialBullet", "Bomb" };
            return tank;
        }

        static GameObject MiniBossPrefab(GameObject prefabs, GameObject weapon, Transform weaponHolder)
        {
            var root = Make("MiniBossRoot", prefabs);
            // DestroyClone sits on the root of the template, above both the holder and the mini
            // boss itself.
            root.AddComponent<DestroyClone>();
            var holder = Make("MiniBossHolder", root);
            // Tagged here, and MiniBoss.Awake sets the same tag again.
            var miniBossObject = Make("MiniBoss", holder, tag: "MiniBoss");
            var renderer = Picture(miniBossObject, 1.5f, 1.5f);
            Box(miniBossObject, 1.5f, 1.5f);
            Body(miniBossObject, 0f);
            var blast = Make("MiniBossBlast", miniBossObject, active: false);
            blast.AddComponent<SpriteRenderer>();
            // OnBlastComplete is given the FullLife power-up, and the 0.8-second clip ends by
            // calling its DestroyEveryThing.
            blast.AddComponent<OnBlastComplete>().TypeOfPowerUpCanBecreatedOnDestroy = TypeOfPowerUp.FullLife;
            Clip(blast, 0.8f, "DestroyEveryThing");
            var miniBoss = miniBossObject.AddComponent<MiniBoss>();
            miniBoss.MiniBossPositionCorrection = 1.2f;
            // The life shares and the firing rate keep the component's defaults here; the levels
            // carry their own values in MiniBossDetails.
            miniBoss.MiniBossWeapon = weapon;
            miniBoss.MiniBossWeaponCloneHolder = weaponHolder;
            miniBoss.MiniBossWeaponCanonPoint = Make("MiniBossCanonPoint", miniBossObject).At(-1.2f, 0).transform;
            miniBoss.DefaultWeaponTag = new List<string> { "Bullet" };
            miniBoss.SpecialWeaponTag = new List<string> { "SpecialBullet", "Bomb" };
            miniBoss.AttachedRenderer = new[] { renderer };
            miniBoss.BlastObject = blast;
            return root;
        }

        /// <summary>
        /// The order matters: indices 0 and 1 supply the Desert and Snow backgrounds, and the
        /// canvas builds one introduction, win and lose panel per entry.
        /// </summary>
        static readonly string[] Environments = { "Desert", "Snow", "Forest", "City", "Sea" };

        /// <summary>
        /// Each pack is a store identifier, the cost shown on its button and the coins paid on
        /// purchase. The same table feeds both the store's product list and the shop buttons.
        /// </summary>
        public static readonly (string id, float cost, int coins)[] Packs =
        {
            ("coins_small", 0.99f, 500), ("coins_medium", 1.99f, 1500), ("coins_large", 4.99f, 5000),
        };

        static void BuildCanvas()
        {
            var canvas = Make("Canvas");
            canvas.AddComponent<EventSystem>();
            // Panels start inactive and buttons active unless the caller says otherwise.
            GameObject Panel(string name, GameObject parent, bool active = false) => Make(name, parent, active);
            GameObject Button(string name, GameObject parent, bool active = true)
            {
                var go = Make(name, parent, active);
                go.AddComponent<Button>();
                return go;
            }
            Text Label(string name, GameObject parent) => Make(name, parent).AddComponent<Text>();

            var before = Panel("GameBeforePanel", canvas, true);
            var banner = Panel("BannerPanel", before, true);
            Button("GameStartButton", banner);
            Button("PlayButton", banner, active: false);
            Button("StoryPanlButton", Panel("StoryPanel", before));
            var reward = Panel("DailyRewardPanel", before);
            var rewardButtons = reward.AddComponent<DailyRewardManager>();
            // Seven day buttons named 0 to 6, each with a one-second clip.
            rewardButtons.RewardButtons = Enumerable.Range(0, 7).Select(day =>
            {
                var b = Button(day.ToString(), reward);
                Clip(b, 1f);
                return b.GetComponent<Button>();
            }).ToArray();

            var selection = Panel("SelectionPanel", before);
            var planes = Panel("PlaneSelectionPanel", selection);
            var planeHolder = Panel("PlaneHolder", planes, true);
            // Plane 1 costs 0, is marked free and is the only plane shown at first; planes 2 and 3
            // cost 100 and 500.
            var planePrices = new[] { 0, 100, 500 };
            for (int i = 0; i < planePrices.Length; i++)
            {
                var plane = Make("Plane" + (i + 1), planeHolder, i == 0);
                var buy = Button("BuyPlane" + (i + 1), plane).AddComponent<FlightPurchaseDetails>();
                // Every plane gets the daily reward's preference key as its IngameMoneyKey.
                buy.IngameMoneyKey = DailyRewardServer.PlayerPreferenceKeyForTheReward;
                buy.PurchaseIdentifier = "Plane" + (i + 1);
                buy.PurchasePrice = planePrices[i];
                buy.MarkItemFree = planePrices[i] == 0;
                buy.PlanePrice = Label("PlanePrice" + (i + 1), buy.gameObject);
            }
            foreach (var name in new[] { "ForwardButtonPlaneselection", "BackButtonPlaneselection", "SettingButton", "ShopSelectionButton", "RateButton", "PlaneSelectButton" })
                Button(name, planes);
            Label("CoinTextInPlaneSelectionMenu", planes);
            var levels = Panel("LevelSelectionPanel", selection);
            Panel("LevelHolder", levels, true);
            Button("ForwardButtonLevelselection", levels);
            Button("BackButtonLevelselection", levels);
            var setting = Panel("SettingPanel", selection);
            foreach (var name in new[] { "SettingExitButton", "MusicOnButtonInSettingPanel", "MusicOffButtonInSettingPanel", "SfxOnButtonInSettingPanel", "SfxOffButtonInSettingPanel" })
                Button(name, setting);
            var shop = Panel("ShopPanel", selection);
            Button("ShopCloseButton", shop);
            // Buttons CoinPack1 to CoinPack3 follow Packs in order, so CoinPack2 carries
            // coins_medium, 1.99 and 1500 coins.
            for (int i = 0; i < Packs.Length; i++)
            {
                var pack = Button("CoinPack" + (i + 1), shop).AddComponent<PurChaseDetails>();
                pack.ProductIdentifier = Packs[i].id;
                pack.ProductCost = Packs[i].cost;
                pack.CoinsOnSuccessFullPurchase = Packs[i].coins;
                pack.ProductCostText = Label("PackCost" + (i + 1), pack.gameObject);
                pack.CoinsOnSuccessFullPurchaseText = Label("PackCoins" + (i + 1), pack.gameObject);
            }
            var planePurchase = Panel("PlanePurchasepanel", selection);
            Button("PlanePurchaseConfirmYes", planePurchase);
            Button("PlanePurchaseDenyNo", planePurchase);
            Label("CoinTextInPlanePurchaseMenu", planePurchase);
            var introduction = Panel("IntroductionPanel", before);
            // One introduction panel per environment, each with its own start button, for example
            // StartDesert inside DesertIntroductionPanel.
            foreach (var environment in Environments)
                Button("Start" + environment, Panel(environment + "IntroductionPanel", introduction));
            var exit = Panel("ExitPanel", before);
            Button("ExitPanelYesButton", exit);
            Button("ExitPanelNoButton", exit);

            var promotion = Panel("CrossPromotionationalPanel", canvas);
            Button("CrossButtonForPromotionalPanel", promotion);
            Button("SkiGame", promotion);

            var onGame = Panel("OnGamePanel", canvas, true);
            var running = Panel("GameRunningPanel", onGame, true);
            Button("FireButton", running);
            Make("ImageForPowerUpSprite", Button("PowerUpFireButton", running)).AddComponent<Image>();
            Button("FlyTheplaneButton", running);
            Button("PauseButton", running);
            var hearts = Panel("HeartBar", running, true);
            // Four hearts, each with a HeartFill image as its first child; Show reads that child's
            // fill amount.
            for (int i = 1; i <= 4; i++) Make("HeartFill", Make("Heart" + i, hearts)).AddComponent<Image>();
            Label("CoinTextInGame", running);
            Label("LevelDetails", running);
            var pause = Panel("PausePanel", onGame);
            var pauseInside = Panel("PauseInsidePausePanel", pause, true);
            foreach (var name in new[] { "Resume", "MusicOnButtonInPausePanel", "MusicOffButtonInPausePanel", "SfxOnButtonInPausePanel", "SfxOffButtonInPausePanel", "BackToMainMenuButtonFromGame" })
                Button(name, pauseInside);
            var pauseExit = Panel("ExitPanelOfPausePanel", pause);
            Button("PausePanelYesButton", pauseExit);
            Button("PausePanelNoButton", pauseExit);
            var win = Panel("GameWinPanel", onGame);
            foreach (var name in new[] { "NextLevelButton", "BackTomainMenuButtonFromWin", "FreecoinbuttonForgamewin" }) Button(name, win);
            var lose = Panel("GameLoosePanel", onGame);
            foreach (var name in new[] { "RestartButton", "BackTomainMenuButtonFromLoose", "FreecoinbuttonForgameLoose" }) Button(name, lose);
            foreach (var environment in Environments)
            {
                // One win panel and one lose panel per environment, named after it, for example
                // GameWinDesert and GameLooseDesert.
                Panel("GameWin" + environment, win);
                Panel("GameLoose" + environment, lose);
            }
            Button("BackTomainMenuButtonFromThankYou", Panel("ThankYouPanel", onGame));

            // Added only after every named canvas object exists, so the wiring below can find them
            // all.
            var menu = canvas.AddComponent<Menumanager>();
            menu.RateUsUrl = "https://play.example/store/apps/plane-shooter";
            menu.SkiGameurl = "https://play.example/store/apps/ski-game";
            menu.NextButtonSuppresedImgae = Art("NextButtonSuppresed");
            menu.PowerUpSprite = new[] { Art("BombButton"), Art("SpecialBulletButton") };
            // Only objects under the canvas at this moment are taken, so the level buttons that
            // BuildLevels adds later are not candidates.
            var named = EngineLoop.AllObjects().Where(g => g.transform.root == canvas.transform).ToList();
            // Each public Menumanager field is filled from the first canvas object with the same
            // name: the object itself, its transform, or its first Button, Text or Image of the
            // field's type. A field with no object of that name keeps its value.
            foreach (var field in typeof(Menumanager).GetFields())
            {
                var go = named.FirstOrDefault(g => g.name == field.Name);
                if (go == null) continue;
                if (field.FieldType == typeof(GameObject)) field.SetValue(menu, go);
                else if (field.FieldType == typeof(Transform)) field.SetValue(menu, go.transform);
                else if (typeof(Component).IsAssignableFrom(field.FieldType))
                    field.SetValue(menu, go.components().FirstOrDefault(c => field.FieldType.IsInstanceOfType(c)));
            }
            // The plane select button gets its listener in code and calls
            // OnplaneSelectionComplete.
            named.First(g => g.name == "PlaneSelectButton").GetComponent<Button>().onClick.AddListener(menu.OnplaneSelectionComplete);
        }

        /// <summary>
        /// Only these three component types are offered to the wiring, in this order, and any the
        /// object lacks are dropped.
        /// </summary>
        static IEnumerable<Component> components(this GameObject go) =>
            new Component[] { go.GetComponent<Button>(), go.GetComponent<Text>(), go.GetComponent<Image>() }.Where(c => c != null);

        static void BuildLevels(GameObject desert, GameObject snow, GameObject boss, GameObject tank, GameObject miniBoss)
        {
            // The level buttons go under the LevelHolder panel made in BuildCanvas.
            var holder = EngineLoop.AllObjects().First(g => g.name == "LevelHolder");
            Level previous = null;
            var levels = new[]
            {
                (name: "Desert", background: desert, last: false, processes: new[] { OptionsInLevels.Obstacles, OptionsInLevels.CoinAndDefaultMissile }),
                (name: "Desert", background: desert, last: false, processes: new[] { OptionsInLevels.CoinAndDefaultMissile, OptionsInLevels.Tank }),
                (name: "Desert", background: desert, last: false, processes: new[] { OptionsInLevels.MiniBoss }),
                (name: "Desert", background: desert, last: true, processes: new[] { OptionsInLevels.Boss }),
                (name: "Snow", background: snow, last: true, processes: new[] { OptionsInLevels.CoinAndDefaultMissile }),
            };
            // Per level: the obstacle, coin-and-missile and tank times. Level 2's (0, 10, 15), for
            // example, gives 10 to coins and missiles and 15 to the tank; a level without a given
            // process has zero for it.
            var durations = new[] { (10f, 20f, 0f), (0f, 10f, 15f), (0f, 0f, 0f), (0f, 0f, 0f), (0f, 15f, 0f) };
            for (int i = 0; i < levels.Length; i++)
            {
                // Only Level1 starts active, and it is the only one flagged as the first level.
                var go = Make("Level" + (i + 1), holder, i == 0);
                go.AddComponent<Button>();
                var level = go.AddComponent<Level>();
                level.LevelIndex = i + 1;
                level.LevelName = levels[i].name;
                level.IsThisAFirstLevel = i == 0;
                // Level 4 closes the Desert environment and level 5 closes Snow.
                level.LastLevelOfTheeEnviornment = levels[i].last;
                level.BackGroundForThisLevel = levels[i].background;
                level.CoinSprite = Art("Coin" + levels[i].name, 0.5f, 0.5f);
                level.CoinOnLevelComplete = 50;
                level.LockImage = Make("LockImage", go);
                // Every level shares the same tank and mini boss; only level 4, whose process is
                // Boss, gets the boss object, and the others get null.
                level.DesignOfThisLvel = new LevelDesign
                {
                    Processes = levels[i].processes.Select(p => new LevelProcess { LevelOption = p }).ToList(),
                    PowerUpForThisLevel = new List<TypeOfPowerUp>(),
                    TankObject = tank,
                    ObstacleApearingTime = durations[i].Item1,
                    CoinAndDefaultMissileApearingTime = durations[i].Item2,
                    TankApearingTime = durations[i].Item3,
                    CurrentLevelMiniBoss = new MiniBossDetails
                    {
                        MiniBossGameObject = new List<GameObject> { miniBoss },
                        TypeOfMiniBoss = MiniBossType.NonMoveable,
                        IsTeleportAllowed = true,
                        PercentageofLifeReducedByNormalWeaponForMiniBoss = 0.1f,
                        PercentageofLifeReducedBySpecialWeaponForMiniBoss = 0.3f,
                        MiniBossFiringRate = 2f,
                    },
                    CurrentLevelBoss = new BossDetails
                    {
                        BossGameobject = levels[i].processes.Contains(OptionsInLevels.Boss) ? boss : null,
                        IsTeleportAllowed = true,
                    },
                };
                // Each level links to the next in building order, and Level5 is left without a
                // next level.
                if (previous != null) previous.NextLevel = level;
                previous = level;
            }
        }
    }
}
