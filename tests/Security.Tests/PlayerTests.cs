using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

namespace Security.Tests
{
    public class PlayerTests : SceneTest
    {
        private class Target : ALife
        {
            public override void OnHealthChange() { }
        }

        private PlayerController player;
        private PlayerWeaponController weapon;
        private Pistol pistol;
        private GameObject model, front;

        private static FieldInfo FieldOf(System.Type type, string name) =>
            type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) ?? FieldOf(type.BaseType, name);

        private static T Get<T>(object target, string name) => (T)FieldOf(target.GetType(), name).GetValue(target);

        private static void Set(object target, string name, object value) => FieldOf(target.GetType(), name).SetValue(target, value);

        private static T Child<T>(Transform parent, string name) where T : Component
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            return go.AddComponent<T>();
        }

        private static Target Enemy(float z, float health = 100f, int layer = 0, float x = 0f)
        {
            var enemy = Child<Target>(null, "Enemy");
            enemy.transform.position = new Vector3(x, 0f, z);
            enemy.gameObject.layer = layer;
            enemy.health = health;
            enemy.gameObject.AddComponent<BoxCollider>();
            return enemy;
        }

        private static Projectile[] Shots() => Object.FindObjectsByType<Projectile>(FindObjectsSortMode.None);

        private static int Count(string name) => Object.FindObjectsByType<GameObject>(FindObjectsSortMode.None).Count(g => g.name == name);

        // The prefab waits inactive; its clones come out active.
        private static T Action<T>(float baseDamage) where T : IGunAction
        {
            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            var bullet = Child<Projectile>(prefabs.transform, "Bullet").gameObject;
            bullet.AddComponent<Rigidbody>();
            bullet.AddComponent<BoxCollider>();
            var action = ScriptableObject.CreateInstance<T>();
            Set(action, "bulletPref", bullet);
            Set(action, "speed", 10f);
            Set(action, "baseDamage", baseDamage);
            if (action is MultiPellet)
                Set(action, "pelletCount", 3);
            return action;
        }

        private static PlayerRockDepositor Depositor(Transform parent)
        {
            var back = Host.Create<PlayerRockDepositor>("Back", parent);
            Set(back, "bricks", Enumerable.Range(0, 3).Select(i => Child<Transform>(back.transform, "Brick").gameObject).ToArray());
            Set(back, "index", 3);
            Set(back, "size", new Vector3(1f, 0.5f, 0f));
            return back;
        }

        private void BuildPlayer()
        {
            Host.LoadScene(() =>
            {
                Host.Create<GM>("GM");
                Host.Create<Timer>("Timer");
                Host.Create<GameLoopControllerScript>("Loop");
                Host.Create<SpawnAutoGun>("AutoGun");
                Host.Create<UtilityController>("Utility");
                player = Host.Create<PlayerController>("Player");
                var go = player.gameObject;
                go.AddComponent<JoystickMovement>();
                weapon = go.AddComponent<PlayerWeaponController>();
                Host.Fill(weapon);
                weapon.animator = player.animator;
                var life = go.AddComponent<Target>();
                life.health = 100f;
                life.Attributes.Reach = 1f;
                go.AddComponent<NavMeshAgent>();
                go.AddComponent<BoxCollider>();
                model = Child<AnimationEvents>(go.transform, "PlayerCustomizationParent").gameObject;
                Child<Transform>(Child<Transform>(model.transform, "Hips"), "TeleportTransform_IOsMatBased (1)").gameObject.SetActive(false);
                front = Child<FrontCollider>(go.transform, "Front").gameObject;
                Set(weapon, "frontCollider", front.GetComponent<FrontCollider>());
                Set(weapon, "rockDepositor", Depositor(go.transform));
                Set(player, "uIHealth", Host.Create<UIHealth>("Health", go.transform));
                pistol = Host.Create<Pistol>("Pistol", go.transform);
                pistol.currentDamage = 10f;
                Set(pistol, "gunAction", Action<Automatic>(5f));
                Set(weapon, "guns", new BaseGun[] { pistol });
            });
        }

        private void InFront(Target enemy) => front.SendMessage("OnTriggerEnter", enemy.GetComponent<Collider>());

        [Fact]
        public void JoystickMovesThePlayer()
        {
            PlayerPrefs.SetInt("JackHammerPurchased", 1);
            Scene.Build();
            player = Host.Find("Player").GetComponent<PlayerController>();
            var animator = player.animator;
            var walk = Get<ParticleSystem>(player, "playerWalkParticle");
            animator.SetBool("isHammering", true);

            Program.Play("stick 1 1");
            Program.Play("wait 0.5");
            var moved = player.transform.position;
            Assert.True(moved.x > 1f && moved.z > 1f && walk.isPlaying && walk.main.loop && !animator.GetBool("isHammering"));
            var stick = Host.Find("UI/Joystick").GetComponent<Joystick>();
            Assert.Equal(new Vector2(stick.Horizontal, stick.Vertical), new Vector2(animator.GetFloat("X"), animator.GetFloat("Z")));

            animator.SetBool("isWalk", true);
            Program.Play("stick 0 0");
            moved = player.transform.position;
            Program.Play("wait 0.1");
            Assert.Equal(moved, player.transform.position);
            Assert.False(animator.GetBool("isWalk") || walk.main.loop);
        }

        [Fact]
        public void AttackStateWalksToTheTargetThenAttacks()
        {
            BuildPlayer();
            var enemy = Enemy(10f);
            EventsController.RaiseSendMsgEvent("", SendMsgType.AttackStarted);
            InFront(enemy);

            Host.Step(0.5f);
            Assert.True(player.transform.position.z > 1f && !player.animator.GetBool("ReadyForAttack"));
            Host.Step(1.5f);
            Assert.InRange(Vector3.Distance(player.transform.position, enemy.transform.position), 2f, 3f);
            Assert.Equal(Vector3.forward, player.transform.forward);
            Assert.True(player.animator.GetFloat("Z") > 0.99f && player.animator.GetBool("ReadyForAttack"));
        }

        [Fact]
        public void EnablingRegistersAndDoTeleportRestoresTheAgent()
        {
            BuildPlayer();
            Assert.Same(player, GM.shared.playerController);
            EventsController.RaisePlayerLevelUpEvent();
            Assert.Equal(1, PlayerPrefs.GetInt("PlayerLevel"));

            Host.Step(0.1f);
            var agent = player.GetComponent<NavMeshAgent>();
            var effect = model.transform.Find("Hips/TeleportTransform_IOsMatBased (1)").gameObject;
            player.DoTeleport(new Vector3(5f, 0f, 5f));
            Assert.Equal(new Vector3(5f, 0f, 5f), player.transform.position);
            Assert.True(!agent.enabled && effect.activeSelf);
            Host.Step(1.05f);
            Assert.True(agent.enabled && !effect.activeSelf);
        }

        [Fact]
        public void InputFiresAndTheFireEventShootsTheNearestLivingEnemy()
        {
            BuildPlayer();
            var particle = pistol.fireParticle;
            InputManager.RaiseFireWeapon();
            Assert.True(particle.gameObject.activeSelf && particle.isPlaying && !weapon.animator.GetBool("ForceRun"));
            InputManager.RaiseStopFire();
            Assert.True(!particle.gameObject.activeSelf && weapon.animator.GetBool("ForceRun"));

            var near = Enemy(2f, x: 2f);
            InFront(Enemy(1f, 0f));
            Assert.Equal(0, weapon.colFound);
            InFront(Enemy(4f, x: -4f));
            InFront(near);
            Assert.Equal(2, weapon.colFound);
            weapon.ReadyForAttack();
            model.SendMessage("FireBulletEvent");

            var dealt = 100f - near.health;
            Assert.InRange(dealt, 20f, 30f);
            var shot = Assert.Single(Shots());
            Assert.Equal(dealt, shot.baseDamage, 3);
            Assert.True(shot.GetComponent<Rigidbody>().velocity.x > 0f);
        }

        [Fact]
        public void NoEnemyHidesTheHammerAndLayerNineTakesIt()
        {
            BuildPlayer();
            GameLoopControllerScript.instance.CurrentMineTransform = null;
            weapon.JackHammer.gameObject.SetActive(true);
            model.SendMessage("JackHammerAnimEvent");
            Assert.False(weapon.JackHammer.gameObject.activeSelf);

            var rock = Enemy(2f, layer: 9);
            InFront(rock);
            weapon.ReadyForAttack();
            model.SendMessage("JackHammerAnimEvent");
            Assert.InRange(100f - rock.health, 20f, 30f);
            Assert.True(weapon.JackHammer.gameObject.activeSelf && !pistol.gun.gameObject.activeSelf);
            Assert.True(weapon.animator.GetBool("isHammering"));
            Assert.Empty(Shots());
        }

        [Fact]
        public void GunsFireProjectilesThatHitOnceOrExpire()
        {
            Host.Create<UtilityController>("Utility");
            var rifle = Host.Create<Rifle>("Rifle");
            Set(rifle, "gunAction", Action<Automatic>(5f));
            var shotgun = Host.Create<Shotgun>("Shotgun");
            Set(shotgun, "fireShotgun", Action<MultiPellet>(4f));

            rifle.Fire(Vector3.forward, 7f);
            shotgun.Fire(Vector3.forward);
            var volley = Shots().Where(p => p.baseDamage == 4f).Select(p => p.GetComponent<Rigidbody>().velocity).ToList();
            Assert.Equal(6, volley.Count);
            Assert.True(volley.Distinct().Count() > 1);
            Host.Step(0.5f);
            rifle.Fire(Vector3.forward);
            var shot = Shots().Single(p => p.baseDamage == 5f);

            var enemy = Enemy(1f);
            shot.SendMessage("OnTriggerEnter", shot.GetComponent<BoxCollider>());
            Assert.True(shot.gameObject.activeSelf);
            shot.SendMessage("OnTriggerEnter", Child<BoxCollider>(enemy.transform, "Arm"));
            Assert.Equal(95f, enemy.health);
            Assert.False(shot.gameObject.activeSelf);
            Assert.Equal(7, Shots().Length);
            Host.Step(0.55f);
            Assert.Empty(Shots());
        }

        // Touching a rock shakes it; the hammer's hit breaks it once, gives a rock to the count and the stack on the
        // back, and a new rock grows after the stored delay or two seconds.
        [Theory]
        [InlineData(null, 2f)]
        [InlineData(0.5f, 0.5f)]
        public void TheHammerBreaksTheTouchedRockIntoTheStackAndANewRockGrows(float? stored, float delay)
        {
            if (stored != null)
                PlayerPrefs.SetFloat("deltaRockSpawnTime", stored.Value);
            Scene.Build();
            var rock = Host.Find("Rock").GetComponent<RockController>();
            Play("anim Player/PlayerCustomizationParent JackHammerAnimEvent", "wait 0.1");
            Assert.Equal(Vector3.one, rock.transform.localScale);

            Play("enter Player Rock", "wait 0.1");
            Assert.NotEqual(Vector3.one, rock.transform.localScale);
            Assert.True(Find<PlayerWeaponController>("Player").JackHammer.gameObject.activeSelf);

            Play("anim Player/PlayerCustomizationParent JackHammerAnimEvent", "anim Player/PlayerCustomizationParent JackHammerAnimEvent");
            Assert.False(rock.GetComponent<Collider>().enabled);
            Assert.Same(Get<Material>(rock, "broken"), rock.GetComponent<MeshRenderer>().material);
            Assert.Equal(1, PPController.GetRockCount());
            Play("wait 0.7");
            Assert.False(rock.gameObject.activeSelf);
            Assert.Null(GameLoopControllerScript.instance.CurrentMineTransform);
            Assert.Equal(4, Get<int>(Find<PlayerRockDepositor>("Player/RockStack"), "index"));

            Play($"wait {delay - 0.2f}");
            Assert.Null(Host.Find("Rock(Clone)"));
            Play("wait 0.25");
            Assert.Equal(rock.transform.position, Host.Find("Rock(Clone)").transform.position);
        }

        [Fact]
        public void TheRockStackGrowsInRowsAndShrinksFromTheTop()
        {
            var back = Depositor(null);
            Host.Step(0.5f);
            Assert.Equal(3, Count("Brick(Clone)"));

            EventsController.RaiseBulkDepositRockEvent(4);
            Host.Step(1.5f);
            Assert.Equal(7, Count("Brick(Clone)"));
            var top = back.transform.GetChild(back.transform.childCount - 1);
            Assert.Equal(new Vector3(-1f, 1f, 0f), top.localPosition);

            EventsController.RaiseUseRockEvent();
            Host.Step(0.5f);
            Assert.Equal(6, Count("Brick(Clone)"));
            Assert.True(top == null);
            EventsController.RaiseBulkUseRockEvent(10);
            Host.Step(3f);
            Assert.Equal(0, Count("Brick(Clone)"));
        }

        [Theory]
        [InlineData(9, 1f, 5f)]
        [InlineData(11, 20f, 33f)]
        [InlineData(0, 0f, 3f)]
        public void ApplyForcePushesTheBodiesByLayer(int layer, float min, float max)
        {
            Ragdoll ragdoll = null;
            Rigidbody limb = null;
            Host.LoadScene(() =>
            {
                ragdoll = Host.Create<Ragdoll>("Body");
                ragdoll.gameObject.AddComponent<Animator>();
                limb = Child<Rigidbody>(Get<Transform>(ragdoll, "root"), "Limb");
            });
            ragdoll.gameObject.layer = layer;

            ragdoll.ApplyForce(Vector3.forward);
            Assert.False(ragdoll.GetComponent<Animator>().enabled || limb.isKinematic);
            Assert.InRange(limb.velocity.z, min, max);
        }

        [Fact]
        public void DropParachuteRunsOnceAndChestOpenReachesTheChest()
        {
            Parachute chute = null;
            GameObject chestModel = null;
            Host.Create<WayPointMgr>("WayPoints");
            Host.Create<GameMgr>("GameMgr");
            GameManager.currentGameState = GameState.MAreaTwo;
            Host.LoadScene(() =>
            {
                chute = Host.Create<Parachute>("Chute");
                Get<ParticleSystem>(chute, "webBreak").gameObject.AddComponent<AutoDestroyObject>().enabled = false;
                var chest = Host.Create<WinChest>("Chest");
                Set(chest, "chestMarker", Host.Create<ReturnHomeMarker>("Marker"));
                chestModel = Child<AnimationEvents>(chest.transform, "Model").gameObject;
            });
            var camera = Child<Camera>(null, "Camera").transform;
            camera.gameObject.tag = "MainCamera";
            camera.localPosition = new Vector3(0f, 20f, 0f);
            var web = Get<ParticleSystem>(chute, "webBreak");
            var playerModel = Get<GameObject>(chute, "playerModel").transform;
            playerModel.localPosition = Vector3.one;

            chute.DropParachute();
            chute.DropParachute();
            Host.Step(1f);
            Assert.True(web.transform.parent == null && web.gameObject.activeSelf && web.GetComponent<AutoDestroyObject>().enabled);
            Assert.True(!Get<MeshRenderer>(chute, "packModel").enabled && playerModel.localPosition == Vector3.zero);
            Assert.True(Vector3.Distance(new Vector3(0f, 6.5f, -4.61f), camera.localPosition) < 0.001f);

            chestModel.SendMessage("ChestOpenEvent");
            Assert.Equal(GameState.MainMenu, GameManager.currentGameState);
            GameManager.currentGameState = GameState.Idle;
        }
    }
}
